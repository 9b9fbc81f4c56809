/*
 * Builds screenshot and video file paths from platform save locations, and loads or resizes
 * textures.
 */
using UnityEngine;
using System.IO;

namespace Utils {
	public static class ImageUtil {

		public static string GetScreenshotFileName(bool isWin, int level) {
			// For example, a won level 3 gives level3_sucess.png.
			return string.Format("level{0}_{1}.png", level, isWin ? "sucess" : "failure");
		}

		public static string GetScreenshotFilePath(bool isWin, int level) {

			return Path.Combine(Reg.PlatformAPI.GetImageSavePath(), GetScreenshotFileName(isWin, level));
		}

		public static string GetVideoFilePath() {
			return Path.Combine(Reg.videoSavedPath, Reg.PlatformAPI.GetAppName() + ".mp4");
		}

		public static string GetInitScreenshotFilePath(int level) {
			return Path.Combine(Reg.imgSavedPath, string.Format("ss_level{0}.png", level));
		}

		public static Texture2D LoadImageFromFile(string filePath) {
			Texture2D texture = null;
			// Returns null when the file is missing. The 2x2 texture is only a placeholder that
			// LoadImage resizes to fit the image.
			if (File.Exists(filePath)) {
				byte[] fileData = File.ReadAllBytes(filePath);
				texture = new Texture2D(2, 2);
				texture.LoadImage(fileData);
			}
			return texture;
		}

		public static Texture2D LoadTextureFromResoures(string resPath)
		{
			return Resources.Load<Texture2D>(resPath);
		}

		public static Texture2D Resize(Texture2D source, int destWidth, int destHeight) {
			Texture2D texture = new Texture2D(destWidth, destHeight, source.format, true);
			Color[] colors = texture.GetPixels(0);
			// Both factors reduce to one over the destination size, which gives normalized sample
			// coordinates.
			float pixelWidth = 1.0f / source.width * ((float)source.width / destWidth);
			float pixelHeight = 1.0f / source.height * ((float)source.height / destHeight);
			for(int i = 0; i < colors.Length; i++) {
				// Index i walks rows of destWidth pixels, so for a 4x2 target, i 5 samples column
				// 1, row 1, at u 0.25 and v 0.5.
				colors[i] = source.GetPixelBilinear(pixelWidth * (i % destWidth), pixelHeight * Mathf.Floor(i / destWidth));
			}
			texture.SetPixels(colors, 0);
			texture.Apply();
			return texture;
		}
	}
}
