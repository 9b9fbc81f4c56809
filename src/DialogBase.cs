using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A dialog DialogManager opens, hides, restores, replaces and closes. It closes only once.
/// </summary>
public abstract class DialogBase : MonoBehaviour
{
    [SerializeField]
    protected RectTransform viewRectTransform;

    [SerializeField]
    protected GameObject mainPanel;

    /// <summary>
    /// The opening animation; closing kills it without completing it.
    /// </summary>
    protected Sequence tweener;

    private bool isClosed;

    public event Action<DialogBase> OnOneDialogOpenedCallback;
    public event Action<DialogBase> OnOneDialogClosedCallback;
    public event Action<DialogBase> OnOneDialogReplacedCallback;

    public abstract DialogType DialogType { get; }

    public virtual void Initialize(DialogContext context)
    {
    }

    public virtual void OnOpen()
    {
        gameObject.SetActive(true);
        DoOpenAction();
        if (OnOneDialogOpenedCallback != null)
        {
            OnOneDialogOpenedCallback(this);
        }
    }

    public virtual void OnHide()
    {
        gameObject.SetActive(false);
    }

    public virtual void OnRestore()
    {
        gameObject.SetActive(true);
    }

    public virtual void OnReplace()
    {
        Finish(OnOneDialogReplacedCallback);
    }

    /// <summary>
    /// For a dialog that was never opened: it goes away unseen, without WillClose or callbacks.
    /// </summary>
    public virtual void OnClose()
    {
        if (isClosed)
        {
            return;
        }
        isClosed = true;
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    public virtual bool ShouldCloseOnEscape()
    {
        return true;
    }

    public virtual void OnEscapeClose()
    {
        Close();
    }

    protected void Close()
    {
        Finish(OnOneDialogClosedCallback);
    }

    /// <summary>
    /// Dialogs have no closing animation, so this is Close.
    /// </summary>
    protected void CloseImmediate()
    {
        Close();
    }

    protected virtual void WillClose()
    {
    }

    /// <summary>
    /// By default the view pops from 80% to full size.
    /// </summary>
    protected virtual void DoOpenAction()
    {
        if (viewRectTransform == null)
        {
            return;
        }
        viewRectTransform.localScale = Vector3.one * 0.8f;
        tweener = DOTween.Sequence();
        tweener.Append(viewRectTransform.DOScale(1, 0.3f).SetEase(Ease.OutBack));
        tweener.SetUpdate(true);
    }

    /// <summary>
    /// Runs once: kills the opening animation, runs WillClose, tells the manager and goes away.
    /// </summary>
    private void Finish(Action<DialogBase> callback)
    {
        if (isClosed)
        {
            return;
        }
        isClosed = true;
        if (tweener != null)
        {
            tweener.Kill(false);
            tweener = null;
        }
        WillClose();
        if (callback != null)
        {
            callback(this);
        }
        Destroy(gameObject);
    }
}

/// <summary>
/// A dialog whose context is a T; Initialize keeps it as dialogContext.
/// </summary>
public abstract class DialogBase<T> : DialogBase where T : DialogContext
{
    protected T dialogContext;

    public override void Initialize(DialogContext context)
    {
        dialogContext = context as T;
    }
}
