/*
 * Binds the challenge screen's back and restart buttons to app-wide GoBack and Restart events and
 * keeps its coin label in step with CHALLENGE_COINS_CHANGED. Dispose removes the button listeners
 * and the event subscription that SetupUIElements adds. A second setup without Dispose in between
 * adds the button listeners again. The buttons may be left unassigned, but roundText and coinAnim
 * are used without a null check.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeHUD : MonoBehaviour
{
    [SerializeField]
    protected Button backButton;
    [SerializeField]
    protected Button restartButton;
    [SerializeField]
    protected CoinAnim coinAnim;
    [SerializeField]
    protected Text roundText;

    public void SetupUIElements(int round)
    {
        if (backButton != null)
        {
            backButton.onClick.AddListener(OnBackClicked);
        }
        if (restartButton != null)
        {
            restartButton.onClick.AddListener(OnRestartClicked);
        }
        roundText.text = string.Format("ROUND {0}", round);
        // The first value is set without animation so the label shows the stored count at once;
        // later changes arrive through OnCoinCountChanged and animate.
        coinAnim.SetCoins(ChallengeRecord.CoinCount, false);
        Reg.EventDispatcher.AddEventListener<AppEvent<int>>(AppEventType.CHALLENGE_COINS_CHANGED,
                                                            OnCoinCountChanged);
    }

    public void Dispose()
    {
        Reg.EventDispatcher.RemoveEventListener<AppEvent<int>>(
            AppEventType.CHALLENGE_COINS_CHANGED, OnCoinCountChanged);
        if (backButton != null)
        {
            backButton.onClick.RemoveAllListeners();
        }
        if (restartButton != null)
        {
            restartButton.onClick.RemoveAllListeners();
        }
    }

    private void OnBackClicked()
    {
        Reg.EventDispatcher.DispatchEvent(AppEventType.GoBack);
    }

    private void OnRestartClicked()
    {
        Reg.EventDispatcher.DispatchEvent(AppEventType.Restart);
    }

    private void OnCoinCountChanged(AppEvent<int> evt)
    {
        coinAnim.SetCoins(evt.Data);
    }
}
