/*
 * Drives the in-level HUD: back, restart, hint and video-recording buttons, a row of star icons,
 * and a bar showing how much ink remains. SetupUIElements must run first. It fetches the level's
 * star thresholds from LevelManager, wires the button listeners, places the two threshold markers
 * and creates the stars. OnLineLengthChanged then turns drawn line length into ink and refreshes
 * the stars, currentStars and the bar. Dispose removes the listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelUI : MonoBehaviour
{
    [SerializeField]
    protected Button backButton;

    [SerializeField]
    protected Button restartButton;

    [SerializeField]
    protected RectTransform starContainer;

    [SerializeField]
    protected Slider starProgressBar;

    [SerializeField]
    protected Image line1;

    [SerializeField]
    protected Image line2;

    protected List<Star> starImages;
    public Button recordOnButton;
    public Button recordOffButton;
    public Button hintButton;
    [HideInInspector]
    public bool isHintButtonClicked;

    /// <summary>
    /// Stars still earned; OnLineLengthChanged recounts this from the star icons on each call.
    /// </summary>
    [HideInInspector]
    public int currentStars;
    private List<int> starScaleValues;

    public void SetupUIElements(int levelID)
    {
        starScaleValues = LevelManager.Instance.GetLevelScaleValueForStars(levelID);
        // The record toggles show only when UserStrategy reports Game Center active; which one is
        // visible follows Reg.videoRecordStatus.
        if (UserStrategy.IsGameCenterActive())
        {
            if (Reg.videoRecordStatus)
            {
                recordOffButton.gameObject.SetActive(false);
                recordOnButton.gameObject.SetActive(true);
            }
            else
            {
                recordOffButton.gameObject.SetActive(true);
                recordOnButton.gameObject.SetActive(false);
            }
        }
        else
        {
            recordOffButton.gameObject.SetActive(false);
            recordOnButton.gameObject.SetActive(false);
        }

        if (backButton != null)
        {
            backButton.onClick.AddListener(OnBackClicked);
        }

        if (restartButton != null)
        {
            restartButton.onClick.AddListener(OnRestartClicked);
        }
        hintButton.onClick.AddListener(OnHintBtnClicked);
        recordOffButton.onClick.AddListener(OnRecordOffClick);
        recordOnButton.onClick.AddListener(OnRecordOnClick);

        // One star icon is created per threshold; without thresholds, three stars are shown and
        // the markers are hidden.
        if (starScaleValues != null)
        {
            currentStars = starScaleValues.Count;
            SetProgressLine();
        }
        else
        {
            currentStars = 3;
            line1.gameObject.SetActive(false);
            line2.gameObject.SetActive(false);
        }

        Star star = Resources.Load<Star>("Prefabs/Star");
        starImages = new List<Star>();
        for (int i = 0; i < currentStars; i++)
        {
            Star s = GameObject.Instantiate<Star>(star, starContainer);
            s.SetStat(false);
            starImages.Add(s);
        }

        // The bar starts full since no ink has been used yet.
        UpdateProgress(1.0f);
    }

    void SetProgressLine()
    {
        line1.gameObject.SetActive(true);
        line2.gameObject.SetActive(true);
        float width = starProgressBar.GetComponent<RectTransform>().sizeDelta.x;
        RectTransform line1Transform = line1.GetComponent<RectTransform>();
        RectTransform line2Transform = line2.GetComponent<RectTransform>();

        // Each marker sits at its threshold's share of the top threshold (index 2), set as a
        // negative x offset. A width of 300 with thresholds 200, 400, 600 gives offsets 100 and
        // 200.
        float offsetX = width * starScaleValues[0] / starScaleValues[2];
        float offsetX2 = width * starScaleValues[1] / starScaleValues[2];
        line1Transform.anchoredPosition = new Vector2(-offsetX, line1Transform.anchoredPosition.y);
        line2Transform.anchoredPosition = new Vector2(-offsetX2, line2Transform.anchoredPosition.y);
    }

    /// <summary>
    /// Only removes listeners and drops the list; the star objects stay under starContainer.
    /// </summary>
    public void Dispose()
    {
        if (backButton != null)
        {
            backButton.onClick.RemoveAllListeners();
        }

        if (restartButton != null)
        {
            restartButton.onClick.RemoveAllListeners();
        }

        if (recordOffButton != null)
        {
            recordOffButton.onClick.RemoveAllListeners();
        }

        if (recordOnButton != null)
        {
            recordOnButton.onClick.RemoveAllListeners();
        }
        if (hintButton != null)
        {
            hintButton.onClick.RemoveAllListeners();
        }

        if (starImages != null)
        {
            starImages.Clear();
            starImages = null;
        }
    }

    public void OnLineLengthChanged(float lineLength)
    {
        if (starScaleValues == null)
        {
            return;
        }

        int totalInk = UserStrategy.CalculateInkVolume(lineLength);
        // starIndex is the first threshold the ink stays within, or the last index when the ink
        // exceeds all of them.
        int starIndex = starScaleValues.FindIndex(x => totalInk <= x);

        if (starIndex < 0)
        {
            starIndex = starScaleValues.Count - 1;
        }

        int count = 0;
        currentStars = 0;
        // Walks the stars from the last one backwards, emptying starIndex of them. With thresholds
        // 200, 400, 600 and 350 ink, starIndex is 1, so the last star empties and currentStars
        // becomes 2.
        for (int i = starImages.Count - 1; i >= 0; i--)
        {
            bool isEmpty = count < starIndex;
            starImages[i].SetStat(isEmpty);
            count++;
            if (!isEmpty)
            {
                currentStars++;
            }
        }

        // The bar shows the unused share of the top threshold, clamped to 0..1: 350 ink of 600
        // gives about 0.42, and anything over 600 gives 0.
        float maxValue = starScaleValues[2];
        UpdateProgress(Mathf.Min(Mathf.Max(maxValue - totalInk, 0f) / maxValue, 1.0f));
    }

    private void UpdateProgress(float value)
    {
        starProgressBar.value = value;
    }

    private void OnBackClicked()
    {
        Reg.EventDispatcher.DispatchEvent(AppEventType.GoBack);
    }

    private void OnRestartClicked()
    {
        Reg.EventDispatcher.DispatchEvent(AppEventType.Restart);
        Reg.PlatformAPI.ReportRealTimeEvent("gamepage", "click_restart", string.Empty);
    }

    private void OnHintBtnClicked()
    {
        isHintButtonClicked = true;
        Reg.EventDispatcher.DispatchEvent(AppEventType.UsingHint);
    }
    /// <summary>
    /// The recording toggle is two buttons: clicking the on-button turns recording off and swaps
    /// which button is visible, and OnRecordOffClick does the reverse.
    /// </summary>
    private void OnRecordOnClick()
    {
        Reg.videoRecordStatus = false;
        recordOffButton.gameObject.SetActive(true);
        recordOnButton.gameObject.SetActive(false);
        Reg.PlatformAPI.ReportRealTimeEvent("gamepage", "record_on", string.Empty);
        Reg.PlatformAPI.ShowToastAndroid("Turn off Video Recording");
    }

    private void OnRecordOffClick()
    {
        Reg.videoRecordStatus = true;
        recordOffButton.gameObject.SetActive(false);
        recordOnButton.gameObject.SetActive(true);
        Reg.PlatformAPI.ReportRealTimeEvent("gamepage", "record_off", string.Empty);
        Reg.PlatformAPI.ShowToastAndroid("Turn on Video Recording");
    }
}
