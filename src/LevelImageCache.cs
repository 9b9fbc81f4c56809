/*
 * Keeps one lazily created, process-wide map from path strings to textures, so loaded level images
 * can be reused.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelImageCache {
    private static LevelImageCache instance;

    private Dictionary<string, Texture2D> textures;

    private LevelImageCache() {
        textures = new Dictionary<string, Texture2D>();
    }

    public static LevelImageCache Instance {
        get {
            if (instance == null) {
                instance = new LevelImageCache();
            }
            return instance;
        }
    }

    /// <summary>
    /// Null or empty paths are ignored, and caching the same path again replaces the earlier
    /// texture.
    /// </summary>
    public void CacheImage(string path, Texture2D texture) {
        if (string.IsNullOrEmpty(path)) {
            return;
        }
        textures[path] = texture;
    }

    /// <summary>
    /// Returns null for null, empty or unknown paths.
    /// </summary>
    public Texture2D GetCachedImage(string path) {
        if (string.IsNullOrEmpty(path)) {
            return null;
        }
        if (textures.ContainsKey(path)) {
            return textures[path];
        }
        return null;
    }
}
