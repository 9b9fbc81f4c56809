/*
 * Welcome-back dialog that grants a coin reward. A claim or close pays the base amount; a rewarded
 * video pays the base times a multiplier. OnOpen shows the amounts, finds a target coin icon if
 * none is set, sets the video button by ad readiness and subscribes to video events. The first
 * path to run starts PlayAnim, which slides the view away, flies coins to the target, credits them
 * and closes. WillClose kills running sequences and credits any coins still pending, so closing
 * mid-animation still pays out.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WelBackDialog : DialogBase<WelBackDialogContext>
{
    [SerializeField] private Button watchADButton;
    [SerializeField] private Button claimButton;
    [SerializeField] private Button closeButton;
    [SerializeField] private Image watchADButtonLoading;
    [SerializeField] private GameObject coinAnimContainer;
    [SerializeField] private GameObject videoImage;
    [SerializeField] private Text initCountText;
    [SerializeField] private Text countMultiple;
    [SerializeField] private Image coinImage;
    [SerializeField] private Image coinCountFlagImage;
    [SerializeField]private Transform target;
    
    /// <summary>
    /// Set by the rewarded event; decides whether the closed event multiplies the reward.
    /// </summary>
    private bool hasReward;
    /// <summary>
    /// True only when OnOpen showed the spinner, so the loaded event swaps in the video button
    /// once.
    /// </summary>
    private bool shownWatchADLoading;
    /// <summary>
    /// PlayAnim guard that is never cleared, so only the first of a claim or a video close animates
    /// and pays.
    /// </summary>
    private bool isShowRewardAnim;
    private int multiple;
    private int initReward;
    private bool isRewarded;
    private bool isClickVideoBtn;
    /// <summary>
    /// Coins started in PlayAnim but not yet credited by its 1.6 s callback; WillClose pays out
    /// whatever remains.
    /// </summary>
    private int willAddCoins;
    private List<Sequence> addCoinsAnimList = new List<Sequence>();

    public override DialogType DialogType => DialogType.WelcomeBackDialog;

    public override void OnOpen()
    {
        initReward = dialogContext.rewardCoin;
        initCountText.text = $"+{initReward}";
        countMultiple.text = $"X{dialogContext.rewardCoinMultiple}";

        // When no target is assigned, the coin image of a CoinCanvas in the scene becomes the
        // flight target, if a CoinCanvas exists.
        if (null == target)
        {
            var coinCanvas = FindObjectOfType<CoinCanvas>();
            if (null != coinCanvas)
            {
                target = coinCanvas.CoinImage.transform;
            }
        }

        if (AppHintRewardAd.WelBackReward.IsLoadedWhenShow())
        {
            watchADButtonLoading.gameObject.SetActive(false);
            videoImage.SetActive(true);
            watchADButton.interactable = true;
        }
        else
        {
            watchADButtonLoading.gameObject.SetActive(true);
            videoImage.SetActive(false);
            watchADButton.interactable = false;
            shownWatchADLoading = true;
        }

        Reg.EventDispatcher.AddEventListener<AppEvent>(AppEventType.WelBackVideoRewarded, OnVideoRewardHandler);
        Reg.EventDispatcher.AddEventListener<AppEvent>(AppEventType.WelBackVideoLoaded, OnVideoLoadedHandler);
        Reg.EventDispatcher.AddEventListener<AppEvent>(AppEventType.WelBackVideoClosed, OnVideoClosedHandler);
        claimButton.onClick.AddListener(OnClaimClicked);
        // The close button is wired to the claim handler, so dismissing the dialog also grants the
        // base reward.
        closeButton.onClick.AddListener(OnClaimClicked);
        watchADButton.onClick.AddListener(OnWatchAdClicked);
        
        Reg.PlatformAPI.RecordWelBackShown();
        
        Reg.PlatformAPI.ReportEvent("welback", "show", string.Empty);
        
        base.OnOpen();
    }

    public void OnCloseClicked()
    {
        Close();
        Reg.PlatformAPI.ReportEvent("welback", "dialog_close", string.Empty);
    }

    /// <summary>
    /// Plays the base reward after 0.3 s; the flag turns repeated taps into no-ops.
    /// </summary>
    public void OnClaimClicked()
    {
        if (isRewarded)
        {
            return;
        }

        isRewarded = true;
        StartCoroutine(DelayExcuteTask(0.3f, initReward));
        Reg.PlatformAPI.ReportEvent("welback", "claim", string.Empty);
    }

    /// <summary>
    /// Only the first tap requests the video; the reward arrives later through the rewarded and
    /// closed events.
    /// </summary>
    public void OnWatchAdClicked()
    {
        if (isClickVideoBtn)
        {
            return;
        }

        isClickVideoBtn = true;
        VideoController.Instance.TryLookVideo("login_reward");
        Reg.PlatformAPI.ReportEvent("welback", "video_click", string.Empty);
    }

    /// <summary>
    /// Example: rewardCoin 50 with multiplier 3 gives 150 if the rewarded event came first,
    /// otherwise 50. PlayAnim's guard ignores this call if a claim already started.
    /// </summary>
    private void OnVideoClosedHandler(AppEvent evt)
    {
        var coinNum = initReward;
        if (hasReward)
        {
            coinNum *= dialogContext.rewardCoinMultiple;
        }

        StartCoroutine(DelayExcuteTask(0.1f, coinNum));
    }

    System.Collections.IEnumerator DelayExcuteTask(float time, int coin)
    {
        yield return new WaitForSeconds(time);

        PlayAnim(coin);
    }


    /// <summary>
    /// Timeline: a 0.01 s lead-in, the view slides 2000 units down over 0.5 s, then a 0.3 s pause;
    /// the panel image turns transparent at 0.5 s.
    /// </summary>
    private void PlayAnim(int coins)
    {
        if (isShowRewardAnim)
            return;
        isShowRewardAnim = true;
        willAddCoins += coins;

        var mainSequence = DOTween.Sequence();
        addCoinsAnimList.Add(mainSequence);

        mainSequence.AppendInterval(0.01f);

        //coin入账
        coinCountFlagImage.gameObject.SetActive(true);
        mainSequence.Append(viewRectTransform.DOAnchorPosY(-2000, 0.5f));
        mainSequence.AppendInterval(0.3f);
        mainSequence.InsertCallback(0.5f, () =>
        {
            Image image = mainPanel.GetComponent<Image>();
            UnityUtil.SetAlpha(image, 0);
        });

        var animCoins = UserStrategy.CalculateAnimCoins(coins);

        for (int i = 0; i < animCoins; i++)
        {
            //一个东西动起来
            Image coinAnimObj = GameObject.Instantiate(coinImage);
            coinAnimObj.transform.SetParent(coinAnimContainer.transform);
            coinAnimObj.rectTransform.anchoredPosition = Vector2.zero;
            coinAnimObj.gameObject.SetActive(true);
            coinAnimObj.transform.localScale = Vector3.one * 0.05f;
            var currPosition = coinAnimObj.transform.position;
            coinAnimObj.transform.position = new Vector3(currPosition.x + UnityEngine.Random.Range(-0.6f, 0.6f), currPosition.y, currPosition.z);
            var movePath = GetMovePath.GetDiamondMovePath(coinAnimObj.transform.position, target.transform.position, 
                ParticleMoveType.LeftUp).ToArray();
            var seq2 = DOTween.Sequence();
            seq2.Append(coinAnimObj.transform.DOScale(Vector3.one, 0.3f));
            seq2.Join(coinAnimObj.transform.DOPath(movePath, 0.8f, PathType.Linear, PathMode.Full3D, 10));
            seq2.OnComplete(() => { Destroy(coinAnimObj.gameObject); });
            if (i == 0)
                mainSequence.Join(seq2);
            else
                mainSequence.Join(seq2.SetDelay(i * 0.03f));
        }

        // Pays the full amount at 1.6 s and removes it from willAddCoins.
        mainSequence.InsertCallback(1.6f, () =>
        {
            willAddCoins -= coins;
            GameRecord.AddCoin(coins);
        });
        // After the sequence and a further 0.5 s pause, the dialog closes itself.
        mainSequence.AppendInterval(0.5f).OnComplete(() =>
        {
            Close();
        });

        // Unscaled time keeps the animation running when Time.timeScale is 0.
        mainSequence.SetUpdate(true);
    }

    private void OnVideoRewardHandler(AppEvent evt)
    {
        hasReward = true;
    }

    private void OnVideoLoadedHandler(AppEvent evt)
    {
        if (shownWatchADLoading)
        {
            watchADButton.interactable = true;
            videoImage.SetActive(true);
            watchADButtonLoading.gameObject.SetActive(false);
            shownWatchADLoading = false;
        }
    }

    public override void OnEscapeClose()
    {
        Reg.PlatformAPI.ReportEvent("welback", "keyback", string.Empty);
        base.OnEscapeClose();
    }

    /// <summary>
    /// Kill(false) stops the sequences without completing them, so the credit callback can't fire
    /// after close. Pending coins are then added directly, so the same total is paid whether or not
    /// the animation finished.
    /// </summary>
    protected override void WillClose()
    {
        base.WillClose();
        if (addCoinsAnimList.Count > 0)
        {
            foreach (var item in addCoinsAnimList)
            {
                item.Kill(false);
            }
            addCoinsAnimList.Clear();
        }
        addCoinsAnimList = null;

        Reg.EventDispatcher.RemoveEventListener<AppEvent>(AppEventType.WelBackVideoRewarded, OnVideoRewardHandler);
        Reg.EventDispatcher.RemoveEventListener<AppEvent>(AppEventType.WelBackVideoLoaded, OnVideoLoadedHandler);
        Reg.EventDispatcher.RemoveEventListener<AppEvent>(AppEventType.WelBackVideoClosed, OnVideoClosedHandler);

        claimButton.onClick.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();
        watchADButton.onClick.RemoveAllListeners();
        if (willAddCoins > 0) {
            GameRecord.AddCoin(willAddCoins);
            willAddCoins = 0;
        }
    }
}
