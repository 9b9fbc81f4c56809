/// <summary>
/// Adds nothing to DialogContext; the optional from becomes From.
/// </summary>
public class ContinueDialogContext : DialogContext
{
    public ContinueDialogContext(string from = null) : base(from)
    {
    }
}
