/*
 * Yes/no prompt that shows the context's title and message and reports the choice through the
 * context callback. The close button reports false and confirm reports true, and the callback runs
 * before the dialog closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PromptDialog : DialogBase<PromptDialogContext>
{
    [SerializeField]private Text titleText;
    [SerializeField]private Text messageText;
    [SerializeField]private Button closeButton;
    [SerializeField]private Button confirmButton;
    
    private System.Action<bool> Callback;

    public override DialogType DialogType => DialogType.PromptDialog;

    public override void OnOpen()
    {
        titleText.text = dialogContext.Title;
        // A null message is shown as empty text.
        messageText.text = string.IsNullOrEmpty(dialogContext.Message) ? string.Empty : dialogContext.Message;
        closeButton.onClick.AddListener(OnCloseClicked);
        confirmButton.onClick.AddListener(OnConfirmClicked);
        base.OnOpen();
    }

    private void OnCloseClicked()
    {
        dialogContext.Callback?.Invoke(false);
        Close();
    }

    private void OnConfirmClicked()
    {
        dialogContext.Callback?.Invoke(true);
        Close();
    }

    /// <summary>
    /// Removing the listeners on close stops a reopened dialog from calling each handler twice.
    /// </summary>
    protected override void  WillClose()
    {
        closeButton.onClick.RemoveAllListeners();
        confirmButton.onClick.RemoveAllListeners();
        base.WillClose();
    }
}
