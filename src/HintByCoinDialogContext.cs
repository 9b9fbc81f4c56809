/*
 * Dialog context that adds a public level field and passes from to the base constructor.
 */
using UnityEngine;

public class HintByCoinDialogContext : DialogContext
{
    public int level;

    public HintByCoinDialogContext(string from = null) : base(from)
    {
    }
}
