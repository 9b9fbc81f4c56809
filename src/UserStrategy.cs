using UnityEngine;

public static class UserStrategy
{
    /// <summary>
    /// Ink a line costs per unit of its length.
    /// </summary>
    private const float InkPerLineLength = 20f;

    /// <summary>
    /// One flying coin stands for this many coins.
    /// </summary>
    private const int CoinsPerAnimCoin = 10;

    private const int MaxAnimCoins = 10;

    public static bool IsGameCenterActive()
    {
        return Reg.PlatformAPI.GetSwitch("game_center");
    }

    /// <summary>
    /// The whole ink a drawn length costs, rounded up.
    /// </summary>
    public static int CalculateInkVolume(float lineLength)
    {
        return Mathf.CeilToInt(lineLength * InkPerLineLength);
    }

    /// <summary>
    /// How many coins fly for an amount: one per ten, at least 1 and at most 10; none for nothing.
    /// </summary>
    public static int CalculateAnimCoins(int coins)
    {
        if (coins <= 0)
        {
            return 0;
        }
        return Mathf.Min(Mathf.Max(coins / CoinsPerAnimCoin, 1), MaxAnimCoins);
    }

    /// <summary>
    /// A failure counts one more try at the current level; anything else resets the count.
    /// </summary>
    public static void RecordCurLevelFailureTimes(bool isFailed)
    {
        if (isFailed)
        {
            Reg.PlatformAPI.RecordCurLevelFailureTimes();
        }
        else
        {
            Reg.PlatformAPI.ResetCurLevelRetryTimes();
        }
    }
}
