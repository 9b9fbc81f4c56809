/*
 * Keeps a lazily created stack of open dialogs. ShowDialog loads a dialog prefab by type,
 * initializes it and pushes it; depending on the option, the current top is hidden, replaced, or
 * the new dialog is refused. Dialogs report opening, closing and replacement back through
 * callbacks subscribed on their first push. Those handlers pop entries, restore the new top and
 * broadcast app events. topIndex counts pushed dialogs and picks the top, so it must move in step
 * with every add and remove.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DialogManager
{
    static DialogManager instance;

    /// <summary>
    /// Number of dialogs pushed and not yet removed; GetCurrentDialog reads the entry at topIndex -
    /// 1.
    /// </summary>
    int topIndex;

    readonly List<DialogBase> dialogQueue = new List<DialogBase>();

    public static DialogManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new DialogManager();
            }
            return instance;
        }
    }

    public void ShowDialog(DialogType dialogType, DialogContext context, DialogShowOption option= DialogShowOption.STACK)
    {
        // The prefab path is Dialogs/ plus the enum name; if no prefab loads, the call does
        // nothing.
        DialogBase diagPre = Resources.Load<DialogBase>(string.Format("Dialogs/{0}", dialogType));
        if (diagPre != null)
        {
            DialogBase diag = GameObject.Instantiate<DialogBase>(diagPre);
            diag.Initialize(context);
            ShowDialog(diag, option);
        }
    }

    private void ShowDialog(DialogBase dialog, DialogShowOption option= DialogShowOption.STACK)
    {
        if (null == dialog) { return; }

        DialogBase diagInQueue = GetCurrentDialog();
        if (diagInQueue != null)
        {
            // With DONT_SHOW_IF_OTHERS_SHOWING, or any unlisted option, the new dialog is closed
            // instead of shown and the queue stays as it was.
            switch (option)
            {
                case DialogShowOption.STACK:
                    diagInQueue.OnHide();
                    break;
                case DialogShowOption.REPLACE_CURRENT:
                    diagInQueue.OnReplace();
                    break;
                case DialogShowOption.DONT_SHOW_IF_OTHERS_SHOWING:
                    dialog.OnClose();
                    return;
                default:
                    dialog.OnClose();
                    return;
            }
        }

        // A dialog already in the queue is moved to the end and restored, without changing
        // topIndex or subscribing its callbacks again.
        int index = dialogQueue.FindIndex(x => x == dialog);
        if (index >= 0)
        {
            dialogQueue.RemoveAt(index);
            dialogQueue.Add(dialog);
            dialog.OnRestore();
        }
        else
        {
            // Only first-time pushes raise topIndex and subscribe the handlers, so each dialog
            // instance is hooked up once.
            topIndex += 1;

            dialog.OnOneDialogOpenedCallback += OnOneDialogOpend;
            dialog.OnOneDialogClosedCallback += OnOneDialogClosed;
            dialog.OnOneDialogReplacedCallback += OnOneDialogReplaced;
            dialogQueue.Add(dialog);
            dialog.OnOpen();
        }
    }

    public bool TryToCloseDialog()
    {
        if (dialogQueue.Count > 0)
        {
            DialogBase diag = dialogQueue.Last();
            // The dialog is removed before OnEscapeClose, so a closed callback raised from it
            // finds nothing to remove and topIndex drops only once; it still restores the new top.
            if (diag.ShouldCloseOnEscape())
            {
                dialogQueue.RemoveAt(dialogQueue.Count - 1);
                topIndex--;
                diag.OnEscapeClose();
                return true;
            }
        }
        return false;
    }

    public bool IsDialogShowing()
    {
        return dialogQueue.Count > 0;
    }

    public bool IsDialogShowing(DialogType dialogType)
    {
        return dialogQueue.Exists(x => x.DialogType == dialogType);
    }

    /// <summary>
    /// Returns null when the stack is empty or topIndex is out of range; for example, topIndex 2
    /// with 3 queued gives the second entry.
    /// </summary>
    DialogBase GetCurrentDialog()
    {
        return (topIndex > 0 && topIndex <= dialogQueue.Count) ? dialogQueue[topIndex - 1] : null;
    }

    void OnOneDialogOpend(DialogBase dialog)
    {
        Debug.Log(string.Format("Dialog '{0}' opened.", dialog.DialogType.ToString()));
        Reg.EventDispatcher.DispatchEventWith(AppEventType.DialogOpened, dialog.DialogType);
    }

    void OnOneDialogClosed(DialogBase dialog)
    {
        // A closed dialog can sit anywhere in the queue, or be out of it already when
        // TryToCloseDialog closed it. Either way the new top is restored.
        int index = dialogQueue.FindIndex(x => x == dialog);
        if (index >= 0)
        {
            dialogQueue.RemoveAt(index);
            topIndex -= 1;
        }

        DialogBase diag = GetCurrentDialog();
        if (diag != null)
        {
            diag.OnRestore();
        }

        // DialogCleared is dispatched only once the last dialog has left the queue.
        if (dialogQueue.Count == 0)
        {
            Reg.EventDispatcher.DispatchEvent(AppEventType.DialogCleared);
        }
    }

    /// <summary>
    /// Removes a replaced dialog and lowers topIndex without restoring the dialog below it, unlike
    /// OnOneDialogClosed.
    /// </summary>
    void OnOneDialogReplaced(DialogBase dialog)
    {
        int index = dialogQueue.FindIndex(x => x == dialog);
        if (index >= 0)
        {
            dialogQueue.RemoveAt(index);
            topIndex -= 1;
        }
    }
}
