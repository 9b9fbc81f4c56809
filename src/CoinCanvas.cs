/*
 * Holds an icon image and a count label assigned in the Inspector; it has no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinCanvas : MonoBehaviour
{
    public Image CoinImage;
    public Text CoinCountText;
}
