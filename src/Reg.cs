/// <summary>
/// Process-wide state shared by the scenes.
/// </summary>
public static class Reg
{
    /// <summary>
    /// Set by DontDestroyLoader before anything else runs.
    /// </summary>
    public static IPlatformAPI PlatformAPI;

    public static Dispatch.EventDispatcher EventDispatcher = new Dispatch.EventDispatcher();

    public static bool videoRecordStatus;

    public static string imgSavedPath;
    public static string videoSavedPath;

    public static bool isWin;
}
