/*
 * Shop dialog that lists coin packs and balls, runs purchases and rewarded videos, and plays a
 * flying-coin animation that credits coins. OnOpen builds both lists from ShopManager, wires the
 * buttons and subscribes to payment, buy-image and video events on the global dispatcher;
 * WillClose removes those subscriptions and disposes the coin elements. A coin pack click records
 * the pending item and starts payment. A matching success event, using the image from an earlier
 * buy-anim event, then launches PlayAnim. A video reward is granted only when the rewarded event
 * arrives before the closed event.
 */
using System;
using System.Collections.Generic;
using Dispatch;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShopDialog : DialogBase<ShopDialogContext>
{
    [SerializeField] protected Button backButton;
    [SerializeField] protected Button coinTab;
    [SerializeField] protected Button ballTab;
    [SerializeField] protected Text ballTabText;
    [SerializeField] protected Text coinTabText;
    [SerializeField] protected Button watchVideoBtn;
    [SerializeField] protected Button watchVideoBtn2;
    [SerializeField] protected RectTransform coinScroScrollView;
    [SerializeField] protected RectTransform ballScroScrollView;
    [SerializeField] protected ShopBallElement ShopBallElementPrefab;
    [SerializeField] protected ShopCoinElement ShopCoinElementPrefab;
    [SerializeField] protected Transform ballScrollContent;
    [SerializeField] protected Transform coinScrollContent;
    protected List<ShopBallElement> ShopBallItems = new List<ShopBallElement>();
    protected List<ShopCoinElement> ShopCoinItems = new List<ShopCoinElement>();
    [SerializeField] protected Transform target;
    [SerializeField] private GameObject coinAnimContainer;
    [SerializeField] protected Image videoCoinImage;
    /// <summary>
    /// Guards PlayAnim against running twice. PlayAnim never clears it, so each caller in this
    /// class resets it before calling.
    /// </summary>
    private bool _isShowRewardAnim;
    /// <summary>
    /// Set by the rewarded event and consumed by the closed event; without it, a closed video
    /// grants nothing.
    /// </summary>
    private bool _isRewarded;
    private int willAddCoins;
    /// <summary>
    /// Template and start point for the flying coins: the image from the last buy-anim event, or
    /// videoCoinImage after a video reward.
    /// </summary>
    private Image coinItemImage;
    /// <summary>
    /// Pending purchase, kept so the asynchronous payment results can be matched by SKU.
    /// </summary>
    private ShopCoinItemInfo currentPayItemInfo;
    string Tag = "shop";
    private DialogType _dialogType;
    private List<Sequence> addCoinsAnimList = new List<Sequence>();

    public override DialogType DialogType => DialogType.ShopDialog;

    public override void OnOpen()
    {
        SetSelectedTab();
        loadCoinItems();
        LoadBallItems();
        backButton.onClick.AddListener(OnBackClicked);
        coinTab.onClick.AddListener(OnCoinTabClicked);
        ballTab.onClick.AddListener(ShowBallTab);
        watchVideoBtn.onClick.AddListener(OnWatchVideoClicked);
        watchVideoBtn2.onClick.AddListener(OnWatchVideoClicked);
        // These subscriptions must stay paired with the removals in WillClose, or the handlers
        // stay registered after the dialog closes.
        Reg.EventDispatcher.AddEventListener<AppEvent<string>>(AppEventType.PaymentSuccess, OnPaySuccessHandler);
        Reg.EventDispatcher.AddEventListener<AppEvent<string>>(AppEventType.PaymentFailed, OnPayFailedHandler);
        Reg.EventDispatcher.AddEventListener<AppEvent<Image>>(AppEventType.SHOP_BUY_ANIM, OnShopBuyHandler);
        Reg.EventDispatcher.AddEventListener<AppEvent>(AppEventType.ShopVideoClosed, OnShopVideoClosedHandler);
        Reg.EventDispatcher.AddEventListener<AppEvent>(AppEventType.ShopVideoLoaded, OnShopVideoLoadHandler);
        Reg.EventDispatcher.AddEventListener<AppEvent>(AppEventType.ShopVideoRewarded, OnShopVideoRewardedHandler);
        // The buttons start enabled only if a video is already loaded. LoadAd then requests one,
        // and the loaded event updates the buttons again.
        watchVideoBtn.interactable = AppHintRewardAd.ShopVideo.IsLoadedWhenShow();
        watchVideoBtn2.interactable = AppHintRewardAd.ShopVideo.IsLoadedWhenShow();
        AppHintRewardAd.ShopVideo.LoadAd();
        
        base.OnOpen();
    }

    protected override void WillClose()
    {
        base.WillClose();
        backButton.onClick.RemoveAllListeners();
        coinTab.onClick.RemoveAllListeners();
        ballTab.onClick.RemoveAllListeners();
        watchVideoBtn.onClick.RemoveAllListeners();
        watchVideoBtn2.onClick.RemoveAllListeners();
        Reg.EventDispatcher.RemoveEventListener<AppEvent<string>>(AppEventType.PaymentSuccess, OnPaySuccessHandler);
        Reg.EventDispatcher.RemoveEventListener<AppEvent<string>>(AppEventType.PaymentFailed, OnPayFailedHandler);
        Reg.EventDispatcher.RemoveEventListener<AppEvent<Image>>(AppEventType.SHOP_BUY_ANIM, OnShopBuyHandler);
        Reg.EventDispatcher.RemoveEventListener<AppEvent>(AppEventType.ShopVideoClosed, OnShopVideoClosedHandler);
        Reg.EventDispatcher.RemoveEventListener<AppEvent>(AppEventType.ShopVideoLoaded, OnShopVideoLoadHandler);
        Reg.EventDispatcher.RemoveEventListener<AppEvent>(AppEventType.ShopVideoRewarded, OnShopVideoRewardedHandler);

        if (ShopCoinItems != null && ShopCoinItems.Count > 0)
        {
            foreach (var item in ShopCoinItems)
            {
                item.Dispose();
            }
        }

        if (addCoinsAnimList != null)
        {
            addCoinsAnimList.Clear();
            addCoinsAnimList = null;
        }
    }

    /// <summary>
    /// Tab 2 opens the ball tab; any other value, including the default 0, opens coins.
    /// </summary>
    private void SetSelectedTab()
    {
        if (dialogContext.Tab == 2)
            ShowBallTab();
        else
            ShowCoinsTab();
    }

    /// <summary>
    /// The shown tab's button is disabled and its label drawn at full alpha; the other tab stays
    /// clickable with its label at half alpha.
    /// </summary>
    private void ShowCoinsTab()
    {
        coinScroScrollView.gameObject.SetActive(true);
        ballScroScrollView.gameObject.SetActive(false);
        ballTab.interactable = true;
        coinTab.interactable = false;
        ballTabText.color = new Color(1, 1, 1, 0.5f);
        coinTabText.color = new Color(1, 1, 1, 1);
    }

    private void ShowBallTab()
    {
        coinScroScrollView.gameObject.SetActive(false);
        ballScroScrollView.gameObject.SetActive(true);
        ballTab.interactable = false;
        coinTab.interactable = true;
        coinTabText.color = new Color(1, 1, 1, 0.5f);
        ballTabText.color = new Color(1, 1, 1, 1);
    }

    /// <summary>
    /// Creates one coin element per ShopManager entry, in list order, and keeps each one so it can
    /// be disposed on close. An empty list leaves the tab empty.
    /// </summary>
    private void loadCoinItems()
    {
        List<ShopCoinItemInfo> ShopInfos = ShopManager.Instance.GetShopInfos();

        for (int i = 0; i < ShopInfos.Count; i++)
        {
            var element = Instantiate(ShopCoinElementPrefab, coinScrollContent);
            element.SetShopListInfo(ShopInfos[i]);
            element.RegisterClickListener(OnCoinItemButtonClicked);
            ShopCoinItems.Add(element);
        }
    }

    /// <summary>
    /// Ball elements are kept so that a click can refresh all of them.
    /// </summary>
    private void LoadBallItems()
    {
        List<ShopBallCellInfo> ShopInfos = ShopManager.Instance.GetShopBallInfos();
        for (int i = 0; i < ShopInfos.Count; i++)
        {
            var element = Instantiate(ShopBallElementPrefab, ballScrollContent);
            element.SetListInfo(ShopInfos[i]);
            element.RegisterClickListener(OnBallItemButtonClicked);
            ShopBallItems.Add(element);
        }
    }

    private void OnBallTabClicked()
    {
        ShowBallTab();
    }

    private void OnCoinTabClicked()
    {
        ShowCoinsTab();
    }

    /// <summary>
    /// The clicked cell info isn't read here: every ball element recomputes its button state, so
    /// each cell reflects the change after any click.
    /// </summary>
    private void OnBallItemButtonClicked(ShopBallCellInfo cellInfo)
    {
        if (ShopBallItems != null && ShopBallItems.Count > 0)
        {
            foreach (var item in ShopBallItems)
            {
                item.UpdateButtonStatus();
            }
        }
    }

    /// <summary>
    /// The item is stored before payment starts because the success and failure handlers compare
    /// the returned SKU against it.
    /// </summary>
    private void OnCoinItemButtonClicked(ShopCoinItemInfo info)
    {
        // 拿到支付的coin数量
        currentPayItemInfo = info;

        // 开始支付流程
        PaymentController.Instance.GotoPayment(info.SkuInfo, null);
    }

    private void OnBackClicked()
    {
        Close();
    }

    /// <summary>
    /// Requests the shop video and reports the tap; an extra event is reported when the dialog was
    /// opened from "Hint".
    /// </summary>
    private void OnWatchVideoClicked()
    {
        VideoController.Instance.TryLookVideo("shop_reward");
        Reg.PlatformAPI.ReportRealTimeEvent(Tag, "watchad", String.Empty);
        if (dialogContext.From != null && dialogContext.From.Equals("Hint"))
        {
            Reg.PlatformAPI.ReportRealTimeEvent(Tag, "clk_hint_ad", String.Empty);
        }
    }

    /// <summary>
    /// The image sent with the buy-anim event becomes the clone template and start point once
    /// payment succeeds.
    /// </summary>
    private void OnShopBuyHandler(AppEvent<Image> image)
    {
        coinItemImage = image.Data;
    }

    /// <summary>
    /// Results for other SKUs are ignored. On a match, the container moves to the bought item's
    /// image, the guard is reset so the animation can run, and the pack's coins are animated and
    /// credited.
    /// </summary>
    private void OnPaySuccessHandler(AppEvent<string> evt)
    {
        if (evt.Data.Equals(currentPayItemInfo.SkuInfo))
        {
            coinAnimContainer.transform.position = coinItemImage.transform.position;
            _isShowRewardAnim = false;
            PlayAnim(currentPayItemInfo.Coin);
            Reg.PlatformAPI.ReportRealTimeEvent(Tag, evt.Data, "success");
        }
    }

    /// <summary>
    /// Only a failure for the pending SKU shows the toast and is reported.
    /// </summary>
    private void OnPayFailedHandler(AppEvent<string> evt)
    {
        if (evt.Data.Equals(currentPayItemInfo.SkuInfo))
        {
            Reg.PlatformAPI.ShowToastAndroid("Pay Failed");
            Reg.PlatformAPI.ReportRealTimeEvent(Tag, evt.Data, "fail");
        }
    }

    /// <summary>
    /// Builds one DOTween sequence: a 0.01 s lead-in, then one flying sprite per CalculateAnimCoins
    /// result joined in parallel, then a single credit of the full amount.
    /// </summary>
    public void PlayAnim(int coins)
    {
        if (_isShowRewardAnim)
            return;
        _isShowRewardAnim = true;
        willAddCoins = coins;

        var mainSequence = DOTween.Sequence();
        addCoinsAnimList.Add(mainSequence);
        mainSequence.AppendInterval(0.01f);

        // The sprite count is only visual; the amount credited is always coins.
        var animCoins = UserStrategy.CalculateAnimCoins(coins);

        for (int i = 0; i < animCoins; i++)
        {
            //一个东西动起来
            GameObject coinAnimObj = GameObject.Instantiate(coinItemImage.gameObject,
                coinItemImage.transform.position,
                coinItemImage.transform.rotation);
            // Each clone starts at 5% scale and is moved up to 0.6 units left or right. It grows
            // over 0.3 s while following a 0.8 s path to target, then destroys itself.
            coinAnimObj.transform.SetParent(coinAnimContainer.transform);
            coinAnimObj.SetActive(true);
            coinAnimObj.transform.localScale = Vector3.one * 0.05f;
            
            var currPosition = coinAnimObj.transform.position;
            coinAnimObj.transform.position = new Vector3(currPosition.x + UnityEngine.Random.Range(-0.6f, 0.6f), currPosition.y, currPosition.z);
            var movePath =
                GetMovePath.GetDiamondMovePath(coinAnimObj.transform.position,
                    target.transform.position, ParticleMoveType.LeftUp).ToArray();
            
            var coinSequence = DOTween.Sequence();
            coinSequence.Append(coinAnimObj.transform.DOScale(Vector3.one, 0.3f));
            coinSequence.Join(coinAnimObj.transform.DOPath(movePath, 0.8f, PathType.Linear, PathMode.Full3D, 10));
            coinSequence.OnComplete(() => { Destroy(coinAnimObj); });
            
            // Start times are staggered by 0.03 s per index, so five sprites start after 0, 0.03,
            // 0.06, 0.09 and 0.12 s.
            if (i == 0)
                mainSequence.Join(coinSequence);
            else
                mainSequence.Join(coinSequence.SetDelay(i * 0.03f));
        }

        // Credits all coins at once, 1.6 s into the sequence, and brings willAddCoins back to
        // zero.
        mainSequence.InsertCallback(1.6f, () =>
        {
            willAddCoins -= coins;
            GameRecord.AddCoin(coins);
        });

        // The sequence runs on unscaled time, so it still plays and credits coins when
        // Time.timeScale is 0.
        mainSequence.SetUpdate(true);
    }

    /// <summary>
    /// The null check skips the update once the button has been destroyed.
    /// </summary>
    void UpdateWatchVideoBtn()
    {
        if (watchVideoBtn != null)
        {
            watchVideoBtn.interactable = AppHintRewardAd.ShopVideo.IsLoadedWhenShow();
            watchVideoBtn2.interactable = AppHintRewardAd.ShopVideo.IsLoadedWhenShow();
        }
    }
    void OnShopVideoLoadHandler(AppEvent evt)
    {
        UpdateWatchVideoBtn();
    }

    void OnShopVideoRewardedHandler(AppEvent evt)
    {
        _isRewarded = true;
        UpdateWatchVideoBtn();
    }

    /// <summary>
    /// Grants coins only after a reward: the flag is consumed, the video coin image becomes the
    /// template and start point, the guard is reset and a fixed 100 coins are animated.
    /// </summary>
    void OnShopVideoClosedHandler(AppEvent evt)
    {
        if (_isRewarded)
        {
            _isRewarded = false;
            coinItemImage = videoCoinImage;
            coinAnimContainer.transform.position = videoCoinImage.transform.position;
            _isShowRewardAnim = false;
            PlayAnim(100);
        }
    }
}
