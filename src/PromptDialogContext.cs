/*
 * Carries a prompt's title, message and optional result callback; the optional source tag is
 * passed to the base context.
 */
using System;

public class PromptDialogContext : DialogContext
{
    public PromptDialogContext(string title , string message , Action<bool> callback = null , string from = null) : base(from)
    {
        Title = title;
        Message = message;
        Callback = callback;
    }

    public string Title { get; protected set; }
    public string Message { get; protected set; }
    public Action<bool> Callback { get; protected set; }
}
