/*
 * Keeps a coin label in step with GameRecord.CoinCount. On Start it writes the current count and
 * subscribes to CoinCountChanged. Each event rereads GameRecord.CoinCount, ignoring the event's
 * data, and counts up over half a second, or jumps straight there when the count fell. OnDestroy
 * drops the subscription.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinUpdater : MonoBehaviour
{
    [SerializeField]
    private Text countText;

    private float countDownTime;
    private float lastTime;

    private float animationDuration = 0.5f;

    void Awake()
    {
        if (null == countText)
        {
            countText = GetComponent<Text>();
        }
    }

    public void SetCoins()
    {
        lastTime = Time.realtimeSinceStartup;
        // Unanimated so the label holds a plain number before any event, because the animation
        // parses the displayed text as its starting value.
        UpdateCoinCount(false);      
        Reg.EventDispatcher.AddEventListener<AppEvent<int>>(AppEventType.CoinCountChanged, OnCoinCountChanged);
    }

    void Start()
    {
        SetCoins();
    }

    void OnDestroy()
    {
        Reg.EventDispatcher.RemoveEventListener<AppEvent<int>>(AppEventType.CoinCountChanged, OnCoinCountChanged);
    }
    // Update is called once per frame
    void Update()
    {
        if (countDownTime > 0f)
        {
            float diff = Time.realtimeSinceStartup - lastTime;
            int now = int.Parse(countText.text);
            // The target is reread each frame, so if GameRecord.CoinCount changes mid-animation
            // the remaining frames head for the new value. Each step is the remaining gap scaled
            // by this frame's share of the remaining time.
            int inc = (int)(diff / countDownTime * (GameRecord.CoinCount - now));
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

    void OnCoinCountChanged(AppEvent<int> evt)
    {
        UpdateCoinCount(true);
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
            if (now > GameRecord.CoinCount)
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
        return Formatter.FormatInkVolume(GameRecord.CoinCount, false);
    }
}
