/// <summary>
/// Holds the base coin reward and the multiplier applied after a rewarded video.
/// </summary>
public class WelBackDialogContext : DialogContext
{
    public int rewardCoin;
    public int rewardCoinMultiple;
    public WelBackDialogContext(string from = null) : base(from)
    {
    }
}
