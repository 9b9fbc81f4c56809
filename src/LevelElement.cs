/*
 * Fills one level cell from a LevelCellInfo: the number, a lock overlay, an optional Game Center
 * button for passed levels, three star markers and a screenshot. A click opens the level through
 * SceneNavigator when it is unlocked. SetLevelListInfo can be called again on the same cell; it
 * reuses the stars and keeps Game Center listeners from stacking.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class LevelElement : MonoBehaviour
{
    [SerializeField]
    private Button myButton;
    
    [SerializeField]
    private Text levelText;

    [SerializeField]
    private GameObject lockedImage;
    
    [SerializeField]
    private RawImage screenshotImage;

    [SerializeField]
    private Button gameCenter;

    [SerializeField]
    protected RectTransform starContainer;
    
    private LevelCellInfo info;    
    
    private List<Star> starImages = new List<Star>();

    void Awake()
    {
        myButton.onClick.AddListener(OnButtonClicked);
    }

    void OnDestroy()
    {
        myButton.onClick.RemoveAllListeners();
        starImages.Clear();
        starImages = null;
    }
   
    /// <summary>
    /// set by caller
    /// </summary>
    /// <param name="levelCellInfo"></param>
    public void SetLevelListInfo(LevelCellInfo levelCellInfo)
    {
        info = levelCellInfo;
        levelText.text = string.Format("{0}", info.Level);
        lockedImage.SetActive(info.IsLocked);
        if (info.IsPassed && UserStrategy.IsGameCenterActive())
        {
            // Removing before adding keeps a refill from adding a second Game Center listener.
            gameCenter.onClick.RemoveListener(OnGameCenterClicked);
            gameCenter.onClick.AddListener(OnGameCenterClicked);
            gameCenter.gameObject.SetActive(true);
        }
        else
        {
            gameCenter.gameObject.SetActive(false);
        }

        // The three stars are created once, from the Resources prefab "Prefabs/Star" under
        // starContainer, and reused on every later call.
        if (0 == starImages.Count)
        {
            Star starPrefab = Resources.Load<Star>("Prefabs/Star");
            starImages = new List<Star>();
            for (int i = 0; i < 3; ++i)
            {
                Star star = Instantiate<Star>(starPrefab, starContainer);
                starImages.Add(star);
            }
        }

        if (info.IsLocked)
        {
            foreach (Star star in starImages)
            {
                star.SetStat(true);
            }
        }
        else
        {
            // SetStat gets true for each slot past the stars earned, and for every slot when the
            // level is locked. With 2 stars, slots 0 and 1 get false and slot 2 gets true.
            int starCount = GameRecord.GetStarsInLevel(info.Level, 0);
            for(int i = 0; i < starImages.Count; ++i)
            {
                starImages[i].SetStat(i >= starCount);
            }
        }

        // OnButtonClicked rechecks IsLocked as well.
        myButton.interactable = !info.IsLocked;
        SetScreenshotImage();
    }

    void OnButtonClicked()
    {
        if (!info.IsLocked)
        {
            SceneNavigator.GotoLevel(info.Level);
        }
    }

    void OnGameCenterClicked()
    {
        Reg.PlatformAPI.ShowGameCenter(false, info.Level, false, string.Empty, string.Empty, "0");
    }

    public void SetScreenshotImage()
    {
        // The level number is first mapped through GetRealLevelId, and the saved screenshot file
        // is used only for passed levels. Otherwise the "Screenshots" path is tried, cache first
        // and then LoadTextureFromResoures, and the image is hidden when nothing is found.
        int realLevelId = GameRecord.GetRealLevelId(info.Level);
        string path = Utils.ImageUtil.GetScreenshotFilePath(true, realLevelId);
        Texture2D texture = LevelImageCache.Instance.GetCachedImage(path);
        if (info.IsPassed && File.Exists(path))
        {
            screenshotImage.gameObject.SetActive(true);
            if (null != texture)
            {
                screenshotImage.texture = texture;
            }
            else
            {
                // Newly loaded textures are cached under the path they came from, so the next
                // refill of any cell for this level reuses them.
                texture = Utils.ImageUtil.LoadImageFromFile(path);
                screenshotImage.texture = texture;

                LevelImageCache.Instance.CacheImage(path, texture);
            }
        }
        else
        {
            // 根据章节映射图获取图
            path = Path.Combine("Screenshots", string.Format("{0}", realLevelId));
            texture = LevelImageCache.Instance.GetCachedImage(path);
            if (null != texture)
            {
                screenshotImage.gameObject.SetActive(true);
                screenshotImage.texture = texture;
            }
            else
            {
                texture = Utils.ImageUtil.LoadTextureFromResoures(path);
                if (texture != null)
                {
                    screenshotImage.gameObject.SetActive(true);
                    screenshotImage.texture = texture;

                    LevelImageCache.Instance.CacheImage(path, texture);
                }
                else
                {
                    screenshotImage.gameObject.SetActive(false);
                    screenshotImage.texture = null;
                }
            }
        }
    }
}
