/*
 * Shows the end-of-level screen for a win or a loss and pays out coins with a flying-coin
 * animation. OnOpen picks the win or fail layout from the context and computes the win reward from
 * stars earned beyond the stored best. It also wires the buttons and the three double-video
 * events, and records the win. DoOpenAction then animates the panels in and, when coins are owed,
 * starts AddCoins once the entrance finishes. A rewarded video replaces the pending amount (five
 * times the base on a win, 30 on a loss) and pays it through the same AddCoins path. willAddCoins
 * is the shared ledger: AddCoins subtracts what it credits, and WillClose kills running animations
 * and credits whatever is still pending.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class LevelResultDialog : DialogBase<LevelResultDialogContext>
{
    /// <summary>
    /// Event category passed as the first argument to every ReportEvent call in this dialog.
    /// </summary>
    private string Tag = "winpage";

    [SerializeField]
    public Transform target;

    [SerializeField] protected Button backButton;
    [SerializeField] protected Button gameCenterButton;
    [SerializeField] protected RectTransform panelArea;
    [SerializeField] protected RectTransform navBarTransform;

    /// <summary>
    /// Parent for the coin clones that AddCoins spawns.
    /// </summary>
    [SerializeField] private GameObject coinAnimContainer;
    [Header("Win")]
    [SerializeField] protected RectTransform rewardContainer;
    [SerializeField] private Text amountText;
    [SerializeField] private Text levelText;
    [SerializeField] private Button nextLevelBtn;
    [SerializeField] private Button watchVideoBtn;
    [SerializeField] private Image winVideoImage;
    [SerializeField] private Text multiplierText;
    [SerializeField] private Image watchVideoLoading;
    /// <summary>
    /// Serves both as the visible reward icon, which is hidden on a win with no coins, and as the
    /// template cloned for each flying coin.
    /// </summary>
    [SerializeField] private Image coinImage;
    [SerializeField] private RectTransform starContainer;
    [SerializeField] private List<Star> stars;

    [Header("Fail")]
    [SerializeField] protected RectTransform failRewardContainer;
    [SerializeField] private Text failLevelText;
    [SerializeField] private Button replayBtn;
    [SerializeField] private Button failWatchVideoBtn;
    [SerializeField] private Image failVideoImage;
    [SerializeField] private Text failAmountText;
    [SerializeField] private Image failWatchVideoLoading;
    
    /// <summary>
    /// Set once the rewarded video pays out. After that, the closed handler hides the video buttons
    /// instead of only disabling them, and load events no longer touch them.
    /// </summary>
    private bool isDoubleRewarded = false;
    /// <summary>
    /// Guards against starting the video twice. It is never reset, so the video button works at
    /// most once per dialog.
    /// </summary>
    private bool isDoubleButtonClicked = false;
    private bool shownWatchADLoading = false;
    /// <summary>
    /// Coins owed but not yet credited. AddCoins subtracts each amount when it credits it at 1.6 s,
    /// and WillClose credits any remainder.
    /// </summary>
    private int willAddCoins = 0;
    private int multipleRewardedCoins = 0;
    /// <summary>
    /// Every sequence AddCoins creates, kept so WillClose can kill the unfinished ones.
    /// </summary>
    private List<Sequence> addCoinsAnimList = new List<Sequence>();
    
    public override DialogType DialogType => DialogType.LevelResultDialog;

    public override void OnOpen()
    {
        backButton.onClick.AddListener(OnBackClicked);
        gameCenterButton.onClick.AddListener(OnGameCenterClicked);
        if (dialogContext.IsWin)
        {
            // Runs first so willAddCoins is known before it is multiplied and displayed below.
            CaluateWinCoinByStar();
            // The video reward is five times the base amount; for example, 30 coins for two new
            // stars becomes 150.
            multipleRewardedCoins = willAddCoins * 5;
            rewardContainer.gameObject.SetActive(true);
            failRewardContainer.gameObject.SetActive(false);
            replayBtn.gameObject.SetActive(false);
            failWatchVideoBtn.gameObject.SetActive(false);
            levelText.text = string.Format("Level {0}", GameRecord.CurrentLevel);
            amountText.text = string.Format("{0}", willAddCoins);
            multiplierText.text = string.Format("x{0}", 5);

            nextLevelBtn.onClick.AddListener(OnNextLevelClicked);
            watchVideoBtn.onClick.AddListener(OnDoubleBtnClicked);
            // Vector3.forward is (0,0,1), so the x and y scale are zero and the buttons stay
            // invisible until DoOpenAction scales them to 1.
            nextLevelBtn.transform.localScale = Vector3.forward;
            watchVideoBtn.transform.localScale = Vector3.forward;
            for (int i = 0; i < stars.Count; i++)
            {
                // SetStat receives true for every index at or beyond the earned count; for
                // example, Star 2 with three stars passes false, false, true.
                stars[i].SetStat(i >= dialogContext.Star);
            }
        }
        else
        {
            rewardContainer.gameObject.SetActive(false);
            failRewardContainer.gameObject.SetActive(true);
            nextLevelBtn.gameObject.SetActive(false);
            watchVideoBtn.gameObject.SetActive(false);
            replayBtn.gameObject.SetActive(true);
            failWatchVideoBtn.gameObject.SetActive(true);
            replayBtn.transform.localScale = Vector3.forward;
            failWatchVideoBtn.transform.localScale = Vector3.forward;
            failLevelText.text = string.Format("Level {0}", GameRecord.CurrentLevel);
            // The fail screen shows 30, the same amount DoubleVideoRewardedHandler pays on a loss.
            failAmountText.text = string.Format("{0}", 30);
            replayBtn.onClick.AddListener(OnRestartClicked);
            failWatchVideoBtn.onClick.AddListener(OnDoubleBtnClicked);
        }
        // On a loss willAddCoins is still 0 here, so every fail takes this branch; only a win with
        // no new stars hides the video button, amount and coin icon.
        if (willAddCoins == 0)
        {
            if (dialogContext.IsWin)
            {
                watchVideoBtn.gameObject.SetActive(false);
                amountText.gameObject.SetActive(false);
                coinImage.gameObject.SetActive(false);
            }
            // Both branches set the video button from whether the double-reward ad is loaded at
            // this moment.
            UpdateDoubleVideoState(AppHintRewardAd.Double.IsLoadedWhenShow());
        }
        else
        {
            UpdateDoubleVideoState(AppHintRewardAd.Double.IsLoadedWhenShow());
        }
        if (dialogContext.IsWin)
        {
            GameRecord.Win(dialogContext.Level);
        }

        // The game center button appears only on a win while UserStrategy reports it active.
        if (dialogContext.IsWin && UserStrategy.IsGameCenterActive())
        {
            gameCenterButton.gameObject.SetActive(true);
        }
        else
        {
            gameCenterButton.gameObject.SetActive(false);
        }

        // These three listeners are removed again in WillClose.
        Reg.EventDispatcher.AddEventListener(AppEventType.DoubleVideoClosed, DoubleVideoClosedHandler);
        Reg.EventDispatcher.AddEventListener(AppEventType.DoubleVideoLoaded, DoubleVideoLoadHandler);
        Reg.EventDispatcher.AddEventListener(AppEventType.DoubleVideoRewarded, DoubleVideoRewardedHandler);
        if (dialogContext.IsWin)
        {
            // Saves after CaluateWinCoinByStar and GameRecord.Win have updated the record.
            GameRecord.SaveLevelRecords();
        }
        Reg.PlatformAPI.ReportEvent(Tag, "show", string.Empty);
        base.OnOpen();
    }

    protected override void DoOpenAction()
    {
        Image panelAreaImg = panelArea.GetComponent<Image>();
        // The panel starts transparent and the nav bar 400 units up; both animate in together,
        // over 0.3 s and 0.4 s.
        UnityUtil.SetAlpha(panelAreaImg, 0);
        navBarTransform.anchoredPosition = new Vector2(navBarTransform.anchoredPosition.x, 400);
        tweener = DOTween.Sequence();
        tweener.Append(panelAreaImg.DOFade(1, 0.3f));
        tweener.Join(navBarTransform.DOAnchorPosY(0, 0.4f));

        if (dialogContext.IsWin)
        {
            // The reward panel starts its own height plus 1800 above, then drops to y 390 with an
            // overshoot, joined with the fade.
            rewardContainer.anchoredPosition = new Vector2(rewardContainer.anchoredPosition.x, rewardContainer.sizeDelta.y + 1800);
            tweener.Join(rewardContainer.DOAnchorPosY(390, 0.4f).SetEase(Ease.OutBack));

            // With a reward, the video button pops in first and the next-level button 0.8 s later.
            // Without one, only the next-level button appears, because OnOpen hid the video
            // button.
            if (willAddCoins > 0)
            {
                var btnSeqDoubleWin = DOTween.Sequence();
                btnSeqDoubleWin.Append(watchVideoBtn.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack));
                btnSeqDoubleWin.Insert(0.8f, nextLevelBtn.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack));
                tweener.Append(btnSeqDoubleWin);
            }
            else
            {
                var btnSeq = DOTween.Sequence();
                btnSeq.Append(nextLevelBtn.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack));
                tweener.Append(btnSeq);
            }
        }
        else
        {
            failRewardContainer.anchoredPosition = new Vector2(failRewardContainer.anchoredPosition.x, failRewardContainer.sizeDelta.y + 1800);
            tweener.Join(failRewardContainer.DOAnchorPosY(390, 0.4f).SetEase(Ease.OutBack));

            // On a loss the video button always pops in first, and the replay button 0.8 s later.
            var failWatchVideoBtnSeqDouble = DOTween.Sequence();
            failWatchVideoBtnSeqDouble.Append(failWatchVideoBtn.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack));
            failWatchVideoBtnSeqDouble.Insert(0.8f, replayBtn.transform.DOScale(1, 0.3f).SetEase(Ease.OutBack));
            tweener.Append(failWatchVideoBtnSeqDouble);
        }
        // The payout waits for the whole entrance sequence; a loss never gets here because
        // willAddCoins is 0.
        if (willAddCoins > 0)
        {
            tweener.AppendInterval(0.01f);
            tweener.OnComplete(() =>
            {
                AddCoins(willAddCoins);
                LevelManager.Instance.CheckForUpdate();
            });
        }
        // SetUpdate(true) makes the sequence ignore Time.timeScale, so it plays even while the
        // game is paused.
        tweener.SetUpdate(true);
    }

    /// <summary>
    /// Pays only for stars beyond the stored best, by new star count and gain. One star from 0
    /// gives 10. Two stars give 20 from 1 or 30 from 0. Three stars give 30 from 2, 50 from 1 and
    /// 60 from 0. A count above 3 matches no branch and leaves willAddCoins unchanged.
    /// </summary>
    private void CaluateWinCoinByStar()
    {
        int oldStar = GameRecord.GetStarsInLevel(dialogContext.Level, 0);
        if (dialogContext.Star > oldStar)
        {
            if (dialogContext.Star == 1)
            {
                willAddCoins = 10;
            }
            else if (dialogContext.Star == 2)
            {
                willAddCoins = dialogContext.Star - oldStar == 1 ? 20 : 30;
            }
            else if (dialogContext.Star == 3)
            {
                int diff = dialogContext.Star - oldStar;
                if (diff == 3)
                {
                    willAddCoins = 60;
                }
                else if (diff == 2)
                {
                    willAddCoins = 50;
                }
                else
                {
                    willAddCoins = 30;
                }
            }
            // The stored best is raised only on improvement, so replaying for equal or fewer stars
            // pays nothing.
            GameRecord.SetStarsInLevel(dialogContext.Level, dialogContext.Star);
        }
        else
        {
            willAddCoins = 0;
        }
    }
    
    /// <summary>
    /// Escape behaves like the back button.
    /// </summary>
    public override void OnEscapeClose()
    {
        OnBackClicked();
    }

    private void OnBackClicked()
    {
        Close();
        SceneNavigator.GoBack();
    }

    private void OnRestartClicked()
    {
        Close();
        SceneNavigator.GotoLevel(GameRecord.CurrentLevel);
        UserStrategy.RecordCurLevelFailureTimes(true);
    }

    private void OnNextLevelClicked()
    {
        var nextLevel = GameRecord.CurrentLevel + 1;
        // The next level opens only within MaxAvailableLevel. Otherwise a toast says either that
        // no locked chapter remains or how many stars unlock the first locked one.
        if (nextLevel <= GameRecord.MaxAvailableLevel)
        {
            CloseImmediate();
            SceneNavigator.GotoLevel(GameRecord.CurrentLevel + 1);
        }
        else
        {
            var lockedChapterInfo = GameRecord.GetFirstLockedChapterInfo();
            if (lockedChapterInfo == null)
            {
                Reg.PlatformAPI.ShowToastAndroid("All Levels Cleared");
            }
            else
            {
                Reg.PlatformAPI.ShowToastAndroid(string.Format("Collect {0} Stars to Unlock New Levels",
                    lockedChapterInfo.LowestStarOfOpening));
            }
        }
    }

    private void OnGameCenterClicked()
    {
        int realLevelId = GameRecord.GetRealLevelId(GameRecord.CurrentLevel);
        // The screenshot path and the game center call use Reg.isWin rather than
        // dialogContext.IsWin; the ink used is sent as a string.
        string imgFilePath = ImageUtil.GetScreenshotFilePath(Reg.isWin, realLevelId);
        string videoFilePath = ImageUtil.GetVideoFilePath();
        Reg.PlatformAPI.ShowGameCenter(true, GameRecord.CurrentLevel, Reg.isWin, imgFilePath, videoFilePath, dialogContext.InkVolumeUsed.ToString());
        Reg.PlatformAPI.ReportEvent(Tag, "click_game_center", string.Empty);
    }

    private void OnDoubleBtnClicked()
    {
        if (isDoubleButtonClicked)
        {
            return;
        }
        isDoubleButtonClicked = true;
        VideoController.Instance.TryLookVideo("double");
        // Reports 1 for a win and 0 for a loss, like the other ad events in this dialog.
        Reg.PlatformAPI.ReportEvent(Tag, "click_video_btn", dialogContext.IsWin ? "1" : "0");
    }

    /// <summary>
    /// While no ad is loaded, this disables the current layout's video button and shows its loading
    /// indicator; once an ad loads it does the reverse. A loaded ad is also reported as an ad fill.
    /// </summary>
    private void UpdateDoubleVideoState(bool isLoaded)
    {
        // Unity's null check is also true for a destroyed button, so events arriving after
        // teardown change nothing.
        if (null == watchVideoBtn)
        {
            return;
        }
        shownWatchADLoading = !isLoaded;
        if (dialogContext != null && dialogContext.IsWin)
        {
            watchVideoBtn.interactable = !shownWatchADLoading;
            watchVideoLoading.gameObject.SetActive(shownWatchADLoading);
            winVideoImage.gameObject.SetActive(!shownWatchADLoading);
        }
        else
        {
            failWatchVideoBtn.interactable = !shownWatchADLoading;
            failWatchVideoLoading.gameObject.SetActive(shownWatchADLoading);
            failVideoImage.gameObject.SetActive(!shownWatchADLoading);
        }
        if (isLoaded)
        {
            Reg.PlatformAPI.ReportEvent(Tag, "ad_fill", dialogContext.IsWin ? "1" : "0");
        }
    }

    private void DoubleVideoLoadHandler(AppEvent evt)
    {
        // Ignores load events once the button was used or the reward paid, so a newly loaded ad
        // cannot re-enable the button.
        if (isDoubleButtonClicked == false && isDoubleRewarded == false)
        {
            UpdateDoubleVideoState(true);
        }
    }

    private void DoubleVideoRewardedHandler(AppEvent evt)
    {
        isDoubleRewarded = true;
        if (dialogContext.IsWin)
        {
            // On a win the pending amount becomes the five-times value computed in OnOpen; on a
            // loss it becomes 30.
            willAddCoins = multipleRewardedCoins;
            watchVideoBtn.interactable = false;
        }
        else
        {
            willAddCoins = 30;
            failWatchVideoBtn.interactable = false;
        }
        AddCoins(willAddCoins);
        Reg.PlatformAPI.ReportEvent(Tag, "ad_reward", dialogContext.IsWin ? "1" : "0");
    }

    private void DoubleVideoClosedHandler(AppEvent evt)
    {
        if (null != watchVideoBtn)
        {
            // After a payout both video buttons are hidden. If the video closed without a reward
            // they stay visible but disabled, so there is no retry.
            if (isDoubleRewarded)
            {
                watchVideoBtn.gameObject.SetActive(false);
                failWatchVideoBtn.gameObject.SetActive(false);
            }
            else
            {
                watchVideoBtn.interactable = false;
                failWatchVideoBtn.interactable = false;
            }
        }
    }

    /// <summary>
    /// Spawns CalculateAnimCoins(coins) clones that grow from 5% to full size while flying along a
    /// path to target. Each clone starts 0.03 s after the previous one (the 10th at 0.27 s) and is
    /// destroyed on arrival. The coins themselves are credited by a callback at 1.6 s, whatever the
    /// number of clones.
    /// </summary>
    private void AddCoins(int coins, TweenCallback callback = null)
    {
        var seq = DOTween.Sequence();
        addCoinsAnimList.Add(seq);
        seq.AppendInterval(0.01f);
        int addCoinCount = UserStrategy.CalculateAnimCoins(coins);
        for (int i = 0; i < addCoinCount; i++)
        {
            GameObject coinAnimObj = Instantiate(coinImage.gameObject, coinImage.transform.position,
                   coinImage.transform.rotation);
            coinAnimObj.transform.SetParent(coinAnimContainer.transform);
            // Activated explicitly because the template coinImage may have been hidden in OnOpen.
            coinAnimObj.SetActive(true);
            coinAnimObj.transform.localScale = Vector3.one * 0.05f;
            Vector3 coinPos = coinAnimObj.transform.position;
            // A random horizontal offset of up to 0.6 world units either way spreads the clones
            // apart.
            coinAnimObj.transform.position = new Vector3(coinPos.x + Random.Range(-0.6f, 0.6f), coinPos.y, coinPos.z);

            Vector3[] path = GetMovePath.GetDiamondMovePath(coinAnimObj.transform.position, target.transform.position, ParticleMoveType.LeftUp).ToArray();

            var coinSeq = DOTween.Sequence();
            coinSeq.Append(coinAnimObj.transform.DOScale(Vector3.one, 0.3f));
            coinSeq.Join(coinAnimObj.transform.DOPath(path, 0.8f, PathType.Linear, PathMode.Full3D));
            coinSeq.OnComplete(() =>
            {
                Destroy(coinAnimObj);
            });
            if (i == 0)
            {
                seq.Join(coinSeq);
            }
            else
            {
                seq.Join(coinSeq.SetDelay(i * 0.03f));
            }
        }
        seq.InsertCallback(1.6f, () =>
        {
            // Ledger and credit change together here. If the sequence is killed before 1.6 s, the
            // amount stays in willAddCoins for WillClose.
            willAddCoins -= coins;
            GameRecord.AddCoin(coins);
        });
        if (null != callback)
        {
            seq.OnComplete(callback);
        }
        seq.SetUpdate(true);
    }

    protected override void WillClose()
    {
        if (addCoinsAnimList.Count > 0)
        {
            foreach (var seq in addCoinsAnimList)
            {
                // Kill(false) skips completion, so an unfinished sequence's 1.6 s credit callback
                // never fires and its coins remain in willAddCoins.
                seq.Kill(false);
            }
            addCoinsAnimList.Clear();
        }
        addCoinsAnimList = null;
        backButton.onClick.RemoveAllListeners();
        nextLevelBtn.onClick.RemoveAllListeners();
        watchVideoBtn.onClick.RemoveAllListeners();
        gameCenterButton.onClick.RemoveAllListeners();
        failWatchVideoBtn.onClick.RemoveAllListeners();
        replayBtn.onClick.RemoveAllListeners();

        Reg.EventDispatcher.RemoveEventListener(AppEventType.DoubleVideoClosed, DoubleVideoClosedHandler);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.DoubleVideoRewarded, DoubleVideoRewardedHandler);
        Reg.EventDispatcher.RemoveEventListener(AppEventType.DoubleVideoLoaded, DoubleVideoLoadHandler);
        // Credits whatever the killed animations did not, so the pending reward is still paid on
        // close.
        if (willAddCoins > 0)
        {
            GameRecord.AddCoin(willAddCoins);
            willAddCoins = 0;
        }
        base.WillClose();
        Reg.PlatformAPI.DeleteSharedVideoFile(ImageUtil.GetVideoFilePath());
    }
}
