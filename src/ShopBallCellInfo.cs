/*
 * Describes one shop ball; ownership and selection are read live from ShopManager and saved
 * preferences.
 */
using UnityEngine;

public struct ShopBallCellInfo
{
    public int id { get; set; }

    //price
    public int price { get; set; }

    public bool isBought
    {
        get
        {
            // A price of 0 counts as already owned.
            if(price ==0)
            {
                return true;
            }
            return ShopManager.Instance.IsBought(this.id);
        }
    }

    public void setBought()
    {
        ShopManager.Instance.SetBought(this.id);
    }

    public bool isUsing
    {
        get
        {
            // With no saved choice, ball 1 counts as in use.
            int currentBall = CPlayerPrefs.GetInt(PrefKeys.PREF_KEY_USING_BALL, 1);
            return currentBall == this.id;
        }
    }
}
