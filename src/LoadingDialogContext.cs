/*
 * Dialog context holding a dismiss time and a callback; from is passed to the base constructor.
 */
using UnityEngine;

public class LoadingDialogContext : DialogContext
{
    public float dismissTime;
    public System.Action callback;
    public LoadingDialogContext(string from = null) : base(from)
    {
    }
}
