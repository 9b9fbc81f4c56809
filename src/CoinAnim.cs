/*
 * Animates a coin label toward a target count. SetCoins stores the target and either writes it at
 * once or starts a half-second count-up, which Update advances each frame from the number
 * currently shown. Counting down is never animated.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinAnim : MonoBehaviour
{
    [SerializeField]
    private Text countText;
    private float countDownTime;
    private float lastTime;
    private int numCoins;
    private float animationDuration = 0.5f;

    void Awake()
    {
        if (null == countText)
        {
            countText = GetComponent<Text>();
        }
    }

    public void SetCoins(int coins, bool animated = true)
    {
        numCoins = coins;
        lastTime = Time.realtimeSinceStartup;
        UpdateCoinCount(animated);
    }

    void Update()
    {
        if (countDownTime > 0f)
        {
            // lastTime is reset at the end of every Update, so diff is one frame's real time. With
            // 0.5 s left, 0 shown, a target of 100 and a 0.1 s frame, inc = 0.1/0.5*100 = 20,
            // leaving 0.4 s. The next 0.1 s frame adds 0.1/0.4*80 = 20.
            float diff = Time.realtimeSinceStartup - lastTime;
            int now = int.Parse(countText.text);
            int inc = (int)(diff / countDownTime * (numCoins - now));
            countDownTime -= diff;
            if (countDownTime <= 0f)
            {
                countText.text = FormatCoinCount();
            }
            else
            {
                countText.text = Formatter.FormatInkVolume((now + inc), false);
            }
        }
        lastTime = Time.realtimeSinceStartup;
    }

    void UpdateCoinCount(bool animated)
    {
        if (false == animated)
        {
            countText.text = FormatCoinCount();
        }
        else
        {
            int now = int.Parse(countText.text);
            if (now > numCoins)
            {
                countText.text = FormatCoinCount();
            }
            else
            {
                countDownTime = animationDuration;
            }
        }
    }

    string FormatCoinCount()
    {
        return Formatter.FormatInkVolume(numCoins, false);
    }
}
