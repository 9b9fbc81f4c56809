/*
 * Serves the shop's fixed catalog, coin packs and balls with their prices, and keeps in
 * PlayerPrefs which balls are bought. Both lists are built anew on every call, so nothing in them
 * is shared or cached, while the bought flags persist across runs.
 */
using System.Collections.Generic;

/// <summary>
/// Created on first access. The shop's coin packs and balls.
/// </summary>
public class ShopManager
{
    static ShopManager instance;

    public static ShopManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ShopManager();
            }
            return instance;
        }
    }

    public List<ShopCoinItemInfo> GetShopInfos()
    {
        // A new list per call, so a caller may change or reorder it without touching later
        // results.
        List<ShopCoinItemInfo> infos = new List<ShopCoinItemInfo>();
        infos.Add(new ShopCoinItemInfo { Price = 0.99f, SkuInfo = "coin_1", Image = "Image/Shop/coin_1", Coin = 500, ButtonEnable = true });
        infos.Add(new ShopCoinItemInfo { Price = 1.99f, SkuInfo = "coin_2", Image = "Image/Shop/coin_2", Coin = 1200, ButtonEnable = true });
        infos.Add(new ShopCoinItemInfo { Price = 4.99f, SkuInfo = "coin_3", Image = "Image/Shop/coin_3", Coin = 3500, ButtonEnable = true });
        infos.Add(new ShopCoinItemInfo { Price = 9.99f, SkuInfo = "coin_4", Image = "Image/Shop/coin_4", Coin = 8000, ButtonEnable = true });
        return infos;
    }

    /// <summary>
    /// Ball 1 is free; the others cost coins.
    /// </summary>
    public List<ShopBallCellInfo> GetShopBallInfos()
    {
        List<ShopBallCellInfo> infos = new List<ShopBallCellInfo>();
        // Although ball 1 costs nothing, IsBought(1) stays false until SetBought(1) has run.
        infos.Add(new ShopBallCellInfo { id = 1, price = 0 });
        infos.Add(new ShopBallCellInfo { id = 2, price = 500 });
        infos.Add(new ShopBallCellInfo { id = 3, price = 1000 });
        infos.Add(new ShopBallCellInfo { id = 4, price = 1500 });
        infos.Add(new ShopBallCellInfo { id = 5, price = 2000 });
        infos.Add(new ShopBallCellInfo { id = 6, price = 3000 });
        return infos;
    }

    public bool IsBought(int id)
    {
        // The key is the prefix followed by the id, so each ball has its own flag; an id never set
        // reads as false.
        return CPlayerPrefs.GetBool(PrefKeys.PREF_KEY_IS_BOUGHT_BALL + id, false);
    }

    public void SetBought(int id)
    {
        // Saved at once, so a purchase is not lost if the app stops before another save.
        CPlayerPrefs.SetBool(PrefKeys.PREF_KEY_IS_BOUGHT_BALL + id, true);
        CPlayerPrefs.Save();
    }
}
