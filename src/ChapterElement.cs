/*
 * Shows one chapter card with its name, star progress or unlock requirement, a passed marker and a
 * screenshot. Clicks on unlocked chapters go to a single callback supplied by the owner, and
 * locked chapters answer a click with a toast naming the stars needed. SetInfo must be called
 * before the card is clicked or SetScreenshotImage is called on its own, since both read
 * chapterInfo.
 */
using System;
using Utils;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class ChapterElement : MonoBehaviour
{
    public RectTransform myTransform;

    [SerializeField]
    private Button myButton;

    [SerializeField]
    protected RawImage screenshotImage;

    [SerializeField]
    protected Text nameText;
    [SerializeField]
    protected Image passedImage;

    [SerializeField]
    private GameObject lockedObject;
    [SerializeField]
    protected Text lockedText;

    [SerializeField]
    private GameObject starObject;
    [SerializeField]
    protected Text starCountText;

    protected ChapterInfo chapterInfo;

    protected Action clickCallback;

    void Awake()
    {
        myButton.onClick.AddListener(OnButtonClicked);
    }

	/// <summary>
	/// set by caller
	/// </summary>
	/// <param name="info"></param>
    public void SetInfo(ChapterInfo info)
    {
        chapterInfo = info;
        nameText.text = chapterInfo.Name;
        // Unlocked cards show this chapter's owned/total stars; locked cards instead compare the
        // player's overall collected stars with the chapter's opening threshold.
        if (chapterInfo.IsUnlocked)
        {
            starObject.SetActive(true);
            starCountText.text = string.Format("{0}/{1}", chapterInfo.OwnedStars, chapterInfo.TotalStars);
            lockedObject.SetActive(false);
            passedImage.gameObject.SetActive(chapterInfo.IsPassed);
        }
        else
        {
            starObject.SetActive(false);
            lockedText.text = string.Format("{0}/{1}", GameRecord.GetStarsCollected(), chapterInfo.LowestStarOfOpening);
            lockedObject.SetActive(true);
            passedImage.gameObject.SetActive(false);
        }

        SetScreenshotImage();
    }

    private void OnButtonClicked()
    {
        if (chapterInfo.IsUnlocked)
        {
            if (clickCallback != null)
            {
                clickCallback();
            }
        }
        else
        {
            Reg.PlatformAPI.ShowToastAndroid(string.Format("Collect {0} Stars to Unlock New Levels", chapterInfo.LowestStarOfOpening));
        }
    }

    /// <summary>
    /// callback set by caller
    /// </summary>
    /// <param name="callback"></param>
    public void RegisterClickListener(Action callback)
    {
        // Only one callback is kept; a new one replaces the old.
        clickCallback = callback;
    }

    public void SetScreenshotImage()
    {
        // Looks for an image in this order: the cached texture for the saved screenshot file, then
        // the file itself, then the cached texture for the path "Screenshots/<id>", then
        // LoadTextureFromResoures on that path. If none is found the image is hidden. Each newly
        // loaded texture is stored in LevelImageCache under the path it came from.
        int realLevelId = chapterInfo.StartLevelID;
        string filePath = ImageUtil.GetScreenshotFilePath(true, realLevelId);
        Texture2D texture = LevelImageCache.Instance.GetCachedImage(filePath);
        // A cached texture for the file path is used only while the file still exists; once the
        // file is gone the "Screenshots" fallback is taken.
        if (File.Exists(filePath))
        {
            screenshotImage.gameObject.SetActive(true);
            if (null != texture)
            {
	            	screenshotImage.texture = texture;
            }
            else
            {
            		texture = ImageUtil.LoadImageFromFile(filePath);
                screenshotImage.texture = texture;
                LevelImageCache.Instance.CacheImage(filePath, texture);
            }
        }
        else
        {
            // 根据章节映射图获取图片
            filePath = "Screenshots/" + realLevelId;
            texture = LevelImageCache.Instance.GetCachedImage(filePath);
            if (null != texture)
            {
                screenshotImage.gameObject.SetActive(true);
                screenshotImage.texture = texture;
            }
            else
            {
	            	texture = ImageUtil.LoadTextureFromResoures(filePath);
	            	if (texture != null)
	                {
	                    screenshotImage.gameObject.SetActive(true);
	                    screenshotImage.texture = texture;
	                    LevelImageCache.Instance.CacheImage(filePath, texture);
	                }
	                else
	                {
	                    screenshotImage.gameObject.SetActive(false);
	                    screenshotImage.texture = null;
	                }
            }
        }
    }

    void OnDestroy()
    {
        myButton.onClick.RemoveAllListeners();
        clickCallback = null;
        chapterInfo = null;
    }
}
