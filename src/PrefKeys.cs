/// <summary>
/// Holds the key strings under which user progress and settings are stored.
/// </summary>
public static class PrefKeys {
    /// <summary>
    /// Const keys are copied into calling code at compile time, while the static fields below stay
    /// assignable at run time.
    /// </summary>
    public const string USER_STAR_AMOUNT = "usr_star_amount";
    public const string USER_CURRENT_LEVEL = "usr_current_lvl";
    public const string USER_MAX_PASSED_LEVEL = "usr_max_passed_lvl";
    public const string USER_COIN_COUNT = "usr_ink_volume";//金币购买墨水
    public static string IS_NO_REMINDER_HINT = "isNoReminderHintNoCoins";//不再提示点触挑战金币
    public static string IS_NO_REMINDER_HINT_COIN = "isNoReminderHintCOIN";//不再提示点触挑战星星币

    public static string PREF_KEY_LAUNCH_COUNT = "PREF_KEY_LAUNCH_COUNT";//记录启动次数
    /// <summary>
    /// The value ends with an underscore, so any text appended to it forms a distinct key.
    /// </summary>
    public static string PREF_KEY_IS_BOUGHT_BALL = "is_bought_ball_";//记录小球是否解锁
    public static string PREF_KEY_USING_BALL = "using_ball";//记录当前使用的小球
    public static string PREF_KEY_LEVEL_STAR = "level_star";//记录关卡星星
    public static string CHALLENGE_MODE_GUIDE = "challenge_mode_guide";
}
