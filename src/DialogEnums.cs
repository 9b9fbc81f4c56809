/*
 * Enumerates dialog kinds, and the options for showing one while others may be open.
 */
using DG.Tweening;
using UnityEngine;

public enum DialogShowOption
{
    STACK,
    REPLACE_CURRENT,
    DONT_SHOW_IF_OTHERS_SHOWING
}

public enum DialogType
{
	PromptDialog,
	QuitDialog,
	LevelResultDialog,
	HintReminderDialog,
	HintByCoinDialog,
	WelcomeBackDialog,
	LoadingDialog,
	ShopDialog,
	ChallengeContinueDialog,
	ChallengeResultDialog
}
