/*
 * Swaps a star icon between sprites[0] when earned and sprites[1] when empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class Star : MonoBehaviour
{
    [SerializeField]
    protected Image statImage;

    [SerializeField]
    protected Sprite[] sprites;

    public void SetStat(bool isEmpty)
    {
        statImage.sprite = isEmpty ? sprites[1] : sprites[0];
    }
}
