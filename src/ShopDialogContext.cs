/*
 * Shop context; Tab 2 selects the ball tab, any other value selects coins.
 */
using Dispatch;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ShopDialogContext : DialogContext
{
    public int Tab;

    public ShopDialogContext(string from = null) : base(from)
    {
    }
}
