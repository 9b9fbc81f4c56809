/*
 * Loading dialog that closes itself after the context's dismiss time and then runs the context
 * callback. OnOpen starts a coroutine that waits with WaitForSeconds, which runs on scaled time,
 * then calls Close and finally the optional callback.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Action = System.Action;

public class LoadingDialog : DialogBase<LoadingDialogContext>
{
    private DialogType _dialogType;

    public override DialogType DialogType => DialogType.LoadingDialog;

    public override void OnOpen()
    {
        base.OnOpen();
        StartAutoDismiss(dialogContext.dismissTime, dialogContext.callback);
    }

    private void StartAutoDismiss(float dismissTime , Action dismissCallback)
    {
        StartCoroutine(AutoDismiss(dismissTime , dismissCallback));
    }

    private IEnumerator AutoDismiss(float dismissTime , Action dismissCallback)
    {
        yield return new WaitForSeconds(dismissTime);
        Close();
        dismissCallback?.Invoke();
    }
}
