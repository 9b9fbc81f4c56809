/*
 * Offers a hint in exchange for watching a video and shows the current coin count. The submit
 * button closes the dialog and asks the video controller for a hint_reward video. The close button
 * closes the dialog without one. The close button, submit button and back key each report a
 * hint_no_coin_ad event. The three button listeners added in OnOpen are removed in WillClose.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintReminderDialog : DialogBase<HintReminderDialogContext>
{
#pragma warning disable 649

    [SerializeField]
    public Image reminderCheckImage;
    [SerializeField]
    public Button closeBtn;
    [SerializeField]
    public Button submitBtn;

    [SerializeField]
    public Button checkBox;

    [SerializeField]
    protected Text coinText;
    [SerializeField]
    public RectTransform Box;

#pragma warning restore 649

    public override DialogType DialogType
    {
        get { return DialogType.HintReminderDialog; }
    }

    public override void OnOpen()
    {
        base.OnOpen();
        coinText.text = GameRecord.CoinCount.ToString();
        closeBtn.onClick.AddListener(onCloseClicked);
        submitBtn.onClick.AddListener(onWatchClicked);
        checkBox.onClick.AddListener(onCheckClicked);
    }

    void OnBackClicked()
    {
        SceneNavigator.GoBack();
    }


    void onCheckClicked()
    {
        // Each tap flips the checkmark image between shown and hidden.
        reminderCheckImage.gameObject.SetActive(!reminderCheckImage.gameObject.activeSelf);
    }

    void onCloseClicked()
    {
        Close();
        Reg.PlatformAPI.ReportRealTimeEvent("hint_no_coin_ad", "close", string.Empty);

    }

    void onWatchClicked()
    {
        // Closes the dialog first, then requests the video, then reports the watch choice.
        Close();
        VideoController.Instance.TryLookVideo("hint_reward");
        Reg.PlatformAPI.ReportRealTimeEvent("hint_no_coin_ad", "watch", string.Empty);
    }

    public override void OnEscapeClose()
    {
        // The back-key event is reported before the base escape handling runs.
        Reg.PlatformAPI.ReportRealTimeEvent("hint_no_coin_ad", "backkey", string.Empty);
        base.OnEscapeClose();
    }

    protected override void WillClose()
    {
        base.WillClose();
        closeBtn.onClick.RemoveListener(onCloseClicked);
        submitBtn.onClick.RemoveListener(onWatchClicked);
        checkBox.onClick.RemoveListener(onCheckClicked);
    }
}
