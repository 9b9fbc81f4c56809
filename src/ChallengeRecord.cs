/// <summary>
/// The coins of the current challenge run; they are not saved.
/// </summary>
public static class ChallengeRecord
{
    private static int coinCount;

    public static int CoinCount
    {
        get { return coinCount; }
        set
        {
            coinCount = value;
            Reg.EventDispatcher.DispatchEventWith(AppEventType.CHALLENGE_COINS_CHANGED, coinCount);
        }
    }
}
