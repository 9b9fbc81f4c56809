/// <summary>
/// Static wrappers that pass a view id to Reg.PlatformAPI; when IsAdFreeUser returns true, load and
/// show do nothing and isAdLoaded reports false.
/// </summary>
public class AppInterstialAd
{
    public static void LoadAd(int viewId)
    {
        if (Reg.PlatformAPI.IsAdFreeUser())
            return;

        Reg.PlatformAPI.LoadAd(viewId);
    }

    public static void ShowAd(int viewId)
    {
        if (Reg.PlatformAPI.IsAdFreeUser())
            return;

        Reg.PlatformAPI.ShowAd(viewId);
    }

    public static bool isAdLoaded(int viewId)
    {
        if (Reg.PlatformAPI.IsAdFreeUser())
            return false;

        return Reg.PlatformAPI.IsAdLoaded(viewId);
    }
}
