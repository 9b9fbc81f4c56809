/*
 * Shows the total stars collected, using the Text on the same object if none is assigned; it fills
 * at Start, and SetStars refreshes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarCounter : MonoBehaviour
{
    [SerializeField]
    Text countText;

    private void Awake()
    {
        if (null == countText)
        {
            countText = GetComponent<Text>();
        }
    }

    public void SetStars()
    {
        countText.text = string.Format("{0}", GameRecord.GetStarsCollected());
    }

    void Start()
    {
        SetStars();
    }
}
