/*
 * Makes both the coin icon button and the coin text button open the shop dialog on tab 1 with
 * context "Top", replacing the dialog currently shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinCanvasBtn : MonoBehaviour
{
    [SerializeField] public Button CoinBtn;
    [SerializeField] public Button CoinTextBtn;
    // Use this for initialization
    void Start()
    {
        CoinBtn.onClick.AddListener(OnBtnClicked);
        CoinTextBtn.onClick.AddListener(OnBtnClicked);
    }

    /// <summary>
    /// Removes the listeners added in Start.
    /// </summary>
    private void OnDestroy()
    {
        CoinBtn.onClick.RemoveAllListeners(); 
        CoinTextBtn.onClick.RemoveAllListeners();
    }

    private void OnBtnClicked()
    {
        ShopDialogContext shopContext = new ShopDialogContext("Top");
        shopContext.Tab = 1;
        DialogManager.Instance.ShowDialog(DialogType.ShopDialog, shopContext, DialogShowOption.REPLACE_CURRENT);
    }
}
