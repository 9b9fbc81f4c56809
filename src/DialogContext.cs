/// <summary>
/// What a dialog is opened with; From names where it was opened from.
/// </summary>
public class DialogContext
{
    public DialogContext(string from = null)
    {
        From = from;
    }

    public string From { get; protected set; }
}
