/*
 * Lets the player spend coins on a hint and shows the current coin count. The submit button stores
 * the reminder checkbox state, deducts 200 coins and calls ShowGameCenter with the context level.
 * It then closes the dialog half a second later. The checkbox is a button that toggles an image,
 * and the image's visibility is the stored value. Listeners added in OnOpen are removed in
 * WillClose, and the close button, submit button and back key each report a hint_by_coin event.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HintByCoinDialog : DialogBase<HintByCoinDialogContext>
{
#pragma warning disable 649

    [SerializeField]
    protected Button closeBtn;
    [SerializeField]
    protected Button submitBtn;
    [SerializeField]
    protected Button checkBox;
    [SerializeField]
    protected Image reminderCheckImage;
    [SerializeField]
    protected Text coinText;

#pragma warning restore 649

    public override DialogType DialogType
    {
        get { return DialogType.HintByCoinDialog; }
    }

    public override void OnOpen()
    {
        base.OnOpen();
        coinText.text = GameRecord.CoinCount.ToString();
        closeBtn.onClick.AddListener(onCloseClicked);
        submitBtn.onClick.AddListener(onWatchClicked);
        checkBox.onClick.AddListener(OnCheckClicked);
    }

    void onCloseClicked()
    {
        Close();
        Reg.PlatformAPI.ReportRealTimeEvent("hint_by_coin", "close", string.Empty);
    }

    void onWatchClicked()
    {
        // A second tap before the dialog closes would pay and show the hint again.
        submitBtn.interactable = false;
        // The checkmark image's visibility is the checkbox value, saved under
        // IS_NO_REMINDER_HINT_COIN.
        CPlayerPrefs.SetBool(PrefKeys.IS_NO_REMINDER_HINT_COIN, reminderCheckImage.gameObject.activeSelf);

        GameRecord.SubCoin(200);
        var sequence = DOTween.Sequence();
        sequence.InsertCallback(0.5f, () =>
        {
            Close();
        });
        // Runs the delayed close on unscaled time, so it fires even when Time.timeScale is zero.
        sequence.SetUpdate(true);

        Reg.PlatformAPI.ShowGameCenter(false, dialogContext.level, false, string.Empty, string.Empty, "0");
        Reg.PlatformAPI.ReportRealTimeEvent("hint_by_coin", "ok", string.Empty);
    }

    void OnCheckClicked()
    {
        // Each tap flips the checkmark between shown and hidden. Its visibility is only read when
        // submit is pressed.
        reminderCheckImage.gameObject.SetActive(!reminderCheckImage.gameObject.activeSelf);

    }

    public override void OnEscapeClose()
    {
        Reg.PlatformAPI.ReportRealTimeEvent("hint_by_coin", "backkey", string.Empty);
        base.OnEscapeClose();
    }

    protected override void WillClose()
    {
        base.WillClose();
        closeBtn.onClick.RemoveListener(onCloseClicked);
        submitBtn.onClick.RemoveListener(onWatchClicked);
        checkBox.onClick.RemoveListener(OnCheckClicked);

    }
}
