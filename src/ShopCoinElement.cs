/*
 * Defines a coin pack's display data and a shop row that shows its price and coin amount and
 * reports clicks. Either button raises a buy-animation event carrying the coin image, then passes
 * the pack to the registered listener. Without a registered listener, a click does nothing.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public struct ShopCoinItemInfo
{
    public float Price { get; set; }

    public string SkuInfo { get; set; }

    public string Image { get; set; }

    public int Coin { get; set; }

    public bool ButtonEnable { get; set; }
}

public class ShopCoinElement : MonoBehaviour
{
    [SerializeField]
    private Button itemButton;

    [SerializeField]
    private Button buyButton;

    [SerializeField]
    private Image coinCountImage;

    [SerializeField]
    private Image coinImage;

    [SerializeField]
    private Text priceText;
    [SerializeField]
    private Text coinext;

    public ShopCoinItemInfo info;

    private bool isShowRewardAnim = false;

    private Action<ShopCoinItemInfo> clickCallback;
    private int willAddCoins = 0;
    private List<Sequence> addCoinsAnimList = new List<Sequence>();

    public void SetShopListInfo(ShopCoinItemInfo elementInfo)
    {
        info = elementInfo;

        // Shows the price after a dollar sign with two decimals, so 0.99 becomes $0.99.
        priceText.text = string.Format("${0:F2}",elementInfo.Price);

        coinext.text = elementInfo.Coin.ToString();

        itemButton.onClick.AddListener(OnButtonClicked);

        buyButton.onClick.AddListener(OnButtonClicked);

        coinCountImage.sprite = Resources.Load<Sprite>(info.Image);
    }

    public void RegisterClickListener(Action<ShopCoinItemInfo> callback)
    {
        this.clickCallback = callback;
    }

    public void OnButtonClicked()
    {
        if (this.clickCallback != null)
        {
            Reg.EventDispatcher.DispatchEventWith(AppEventType.SHOP_BUY_ANIM, this.coinImage);
            clickCallback(this.info);
        }
    }

    public void Dispose()
    {
        this.clickCallback = null;
        // Any coins still pending are credited to GameRecord before the row is torn down.
        if (willAddCoins>0)
        {
            GameRecord.AddCoin(willAddCoins);
            willAddCoins = 0;
        }
        itemButton.onClick.RemoveAllListeners();
        buyButton.onClick.RemoveAllListeners();
    }
}
