/*
 * One shop row for a ball. SetListInfo stores the ball's info, loads its sprite, and shows either
 * a Buy button with the price or a Use button reading USE or USING. Buying spends coins and saves
 * ownership and selection to preferences; using saves the selection. Both then pass the ball to
 * the registered listener, and the click does not refresh this row's own buttons.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopBallElement : MonoBehaviour
{
    [SerializeField]
    private Button useButton;

    [SerializeField]
    private Text useButtonText;

    [SerializeField]
    private Button buyButton;

    [SerializeField]
    private Image ballImage;

    [SerializeField]
    private Text priceInfo;

    private ShopBallCellInfo ballInfo;

    private Action<ShopBallCellInfo> clickCallback;

    private void Awake()
    {
        buyButton.onClick.AddListener(OnBuyButtonClicked);
        useButton.onClick.AddListener(OnUseButtonClicked);
    }

    private void OnDestroy()
    {
        useButton.onClick.RemoveAllListeners();
        buyButton.onClick.RemoveAllListeners();
        clickCallback = null;
    }

    public void SetListInfo(ShopBallCellInfo cellInfo)
    {
        ballInfo = cellInfo;
        SetBallImage();
        UpdateButtonStatus();
    }

    public void SetBallImage()
    {
        // Sprites are looked up as Image/Shop/ball_ plus the id, for example ball_3.
        Sprite ballSprite = Resources.Load<Sprite>("Image/Shop/ball_"+ ballInfo.id);
        ballImage.sprite = ballSprite;
    }

    public void UpdateButtonStatus()
    {
        if (ballInfo.isBought)
        {
            useButton.gameObject.SetActive(true);
            buyButton.gameObject.SetActive(false);
            if (ballInfo.isUsing)
            {
                useButtonText.text = "USING";
                // The ball already in use gets a disabled USING button.
                useButton.interactable = false;
            }
            else
            {
                useButtonText.text = "USE";
                useButton.interactable = true;
            }
        }
        else
        {
            useButton.gameObject.SetActive(false);
            buyButton.gameObject.SetActive(true);
            buyButton.interactable = true;
            priceInfo.text = ballInfo.price.ToString();
        }
    }

    public void OnUseButtonClicked()
    {
        CPlayerPrefs.SetInt(PrefKeys.PREF_KEY_USING_BALL, ballInfo.id);
        CPlayerPrefs.Save();
        CallBack();
    }

    public void OnBuyButtonClicked()
    {
        // Coins are checked before anything is written. On success, coins are deducted, the
        // per-ball bought key and the selection are set, and preferences are saved once.
        if (GameRecord.CoinCount >= ballInfo.price)
        {
            GameRecord.SubCoin(ballInfo.price);
            CPlayerPrefs.SetBool(PrefKeys.PREF_KEY_IS_BOUGHT_BALL + ballInfo.id, true);
            CPlayerPrefs.SetInt(PrefKeys.PREF_KEY_USING_BALL, ballInfo.id);
            CPlayerPrefs.Save();
            CallBack();
        }
        else
        {
            Reg.PlatformAPI.ShowToastAndroid("No enough coins");
        }
    }

    private void CallBack()
    {
        if (clickCallback != null)
        {
            clickCallback(ballInfo);
        }
    }

    /// <summary>
    /// Keeps only the latest listener.
    /// </summary>
    public void RegisterClickListener(Action<ShopBallCellInfo> callback)
    {
        clickCallback = callback;
    }
}
