/*
 * Declares the event vocabulary: a listener delegate for AppEvent types, the AppEventType event
 * kinds, and integer ad view id constants, with no behavior of its own.
 */
using System;
using UnityEngine;

/// <summary>
/// Because T is declared in, a listener for a base AppEvent type can be used where a listener for a
/// derived event is expected.
/// </summary>
public delegate void AppEventListener<in T>( T evt ) where T : AppEvent;

public enum AppEventType
{
    DialogOpened = 0,
    DialogCleared,
    GoBack,
    Restart,
    UsingHint,
	GAME_OVER,
	LineLengthChanged,
    LineCountChanged,
    CoinCountChanged,
    AddCoinAnimEnded,
	ShowCoinWin,
	ShowCoinFail,
	StartRecord,
	PaymentSuccess,
    PaymentFailed,
	WelBackVideoClosed,
	WelBackVideoRewarded,
	WelBackVideoLoaded,
	WelBackVideoClicked,

	/// <summary>
	/// Each ad placement gets four events: Closed, Rewarded, Loaded, Clicked.
	/// </summary>
	DoubleVideoClosed,
	DoubleVideoRewarded,
	DoubleVideoLoaded,
	DoubleVideoClicked,

	HintVideoClosed,
	HintVideoRewarded,
	HintVideoLoaded,
	HintVideoClicked,

	ShopVideoClosed,
	ShopVideoRewarded,
	ShopVideoLoaded,
	ShopVideoClicked,

	ChallengeContinueClosed,
	ChallengeContinueRewarded,
	ChallengeContinueLoaded,
	ChallengeContinueClicked,

	ChallengeResultClosed,
	ChallengeResultRewarded,
	ChallengeResultLoaded,
	ChallengeResultClicked,

    GRAVITY_ZONE,
    SHOP_BUY_ANIM,
    WAKE_UP_BALL,
    CHALLENGE_COINS_CHANGED
}

public static class AdViewIDConstants
{
    public const int WelBackReward = 1;
	public const int WinIntertial = 2;
	public const int ShopVideo = 3;

    public const int Double = 7;
    public const int Hint = 5;

	public const int ChallengeContinue = 0;

	public const int ChallengeResult = 0;

	public const int Admob = 15;
}
