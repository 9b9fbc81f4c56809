/*
 * Dialog context that adds no fields and passes its optional from argument to the base
 * constructor.
 */
using UnityEngine;

public class HintReminderDialogContext : DialogContext
{
    public HintReminderDialogContext(string from = null) : base(from)
    {
    }
}
