/*
 * Checks the in-game HUDs and counters through the test host: LevelUI star progress and buttons,
 * ChallengeHUD round text and coin animation, the saved coin and star counters, and the coin
 * button that opens the shop. Each test builds its component from a JSON description with
 * Host.Build. It then drives the component with clicks, elapsed time or record changes, and
 * asserts on members read through Field. Events raised by HUD buttons are caught by listeners the
 * constructor registers on Reg.EventDispatcher, so every event assertion compares against one
 * list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class HudTests : GameTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts with its own empty list.
    /// </summary>
    private readonly List<AppEventType> events = new List<AppEventType>();

    public HudTests()
    {
        // Only these three event types are recorded; any other event a HUD raises leaves the list
        // unchanged.
        foreach (AppEventType type in new[] { AppEventType.GoBack, AppEventType.Restart, AppEventType.UsingHint })
        {
            Reg.EventDispatcher.AddEventListener(type, e => events.Add(e.Type));
        }
    }

    /// <summary>
    /// Reads the statImage of the Star at the given child index; its sprite name tells a filled
    /// star ("star_full") from an empty one.
    /// </summary>
    private static string StarSprite(Transform container, int index)
    {
        return Field<Image>(container.GetChild(index).GetComponent<Star>(), "statImage").sprite.name;
    }

    [Fact]
    public void LevelHudDropsAStarAtEachInkThresholdPassedAndDrainsTheBar()
    {
        // The expected marks fit thresholds of 200, 400 and 600 ink on a 300-wide bar, measured
        // from the right end: 200/600 × 300 = 100 and 400/600 × 300 = 200.
        LevelUI ui = Host.Build("{\"type\":\"LevelUI\",\"starProgressBar\":{\"sizeDelta\":[300,20]}}").GetComponent<LevelUI>();
        ui.SetupUIElements(1);
        Slider bar = Field<Slider>(ui, "starProgressBar");
        Transform stars = Field<RectTransform>(ui, "starContainer");

        Assert.Equal(-100f, Field<Image>(ui, "line1").rectTransform.anchoredPosition.x);
        Assert.Equal(-200f, Field<Image>(ui, "line2").rectTransform.anchoredPosition.x);
        Assert.Equal(1f, bar.value);
        Assert.Equal(3, ui.currentStars);

        // 20 ink per unit of length: 10 is 200, the first threshold itself.
        ui.OnLineLengthChanged(10f);
        // Reaching a threshold exactly keeps all three stars; only going past it drops one.
        Assert.Equal(3, ui.currentStars);
        // 10.05 gives 201 ink, one past 200, so the third star empties and the bar drains to (600
        // - 201) / 600 = 399/600.
        ui.OnLineLengthChanged(10.05f);
        Assert.Equal(2, ui.currentStars);
        Assert.Equal("star_empty", StarSprite(stars, 2));
        Assert.Equal("star_full", StarSprite(stars, 1));
        Assert.Equal(399f / 600f, bar.value, 4);
        // 800 ink passes 400 too, leaving one star; the bar stops at 0 instead of going negative.
        ui.OnLineLengthChanged(40f);
        Assert.Equal(1, ui.currentStars);
        Assert.Equal("star_full", StarSprite(stars, 0));
        Assert.Equal(0f, bar.value);
        // Going back to zero length restores all three stars.
        ui.OnLineLengthChanged(0f);
        Assert.Equal(3, ui.currentStars);
        Assert.Equal("star_full", StarSprite(stars, 2));
    }

    [Fact]
    public void LevelHudButtonsRaiseEventsToggleRecordingAndGoQuietAfterDispose()
    {
        LevelUI ui = Host.Build("{\"type\":\"LevelUI\"}").GetComponent<LevelUI>();
        ui.SetupUIElements(1);
        Assert.True(ui.recordOffButton.gameObject.activeSelf);
        Assert.False(ui.recordOnButton.gameObject.activeSelf);

        Host.Click(Field<Button>(ui, "backButton"));
        Host.Click(Field<Button>(ui, "restartButton"));
        Host.Click(ui.hintButton);
        // The hint click also sets isHintButtonClicked, and the restart click is reported to the
        // platform, as the log shows.
        Assert.Equal(new[] { AppEventType.GoBack, AppEventType.Restart, AppEventType.UsingHint }, events);
        Assert.True(ui.isHintButtonClicked);
        Assert.Contains("ReportRealTimeEvent:gamepage, click_restart, ", Log);

        // Each record button flips Reg.videoRecordStatus, swaps which button is active and toasts
        // the new state.
        Assert.True(Host.Click(ui.recordOffButton));
        Assert.True(Reg.videoRecordStatus);
        Assert.True(ui.recordOnButton.gameObject.activeSelf);
        Assert.Contains("showToastAndroid,Turn on Video Recording", Log);
        Assert.True(Host.Click(ui.recordOnButton));
        Assert.False(Reg.videoRecordStatus);
        Assert.True(ui.recordOffButton.gameObject.activeSelf);
        Assert.Contains("showToastAndroid,Turn off Video Recording", Log);

        // After Dispose the buttons raise nothing, so the count stays at three.
        ui.Dispose();
        Host.Click(Field<Button>(ui, "backButton"));
        Host.Click(ui.hintButton);
        Assert.Equal(3, events.Count);
    }

    [Fact]
    public void ChallengeHudShowsRoundAndAnimatesChallengeCoinsUntilDisposed()
    {
        ChallengeRecord.CoinCount = 50;
        ChallengeHUD hud = Host.Build("{\"type\":\"ChallengeHUD\"}").GetComponent<ChallengeHUD>();
        hud.SetupUIElements(3);
        Text coins = Field<Text>(Field<CoinAnim>(hud, "coinAnim"), "countText");
        Assert.Equal("ROUND 3", Field<Text>(hud, "roundText").text);
        Assert.Equal("50", coins.text);

        ChallengeRecord.CoinCount = 80;
        // The rise from 50 to 80 is animated: a quarter second in, the text is strictly between
        // them, and after 0.55 seconds it shows 80.
        Host.RunSeconds(0.25f);
        Assert.InRange(int.Parse(coins.text), 51, 79);
        Host.RunSeconds(0.3f);
        Assert.Equal("80", coins.text);
        // A drop is shown at once, with no frames run.
        ChallengeRecord.CoinCount = 10;
        Assert.Equal("10", coins.text);

        Host.Click(Field<Button>(hud, "backButton"));
        Host.Click(Field<Button>(hud, "restartButton"));
        Assert.Equal(new[] { AppEventType.GoBack, AppEventType.Restart }, events);

        // After Dispose the text ignores the change to 0 and the back button raises nothing.
        hud.Dispose();
        ChallengeRecord.CoinCount = 0;
        Host.Click(Field<Button>(hud, "backButton"));
        Assert.Equal("10", coins.text);
        Assert.Equal(2, events.Count);
    }

    [Fact]
    public void CountersShowSavedCoinsAndStarsAnimatingOnlyARise()
    {
        GameRecord.AddCoin(100);
        GameRecord.SetStarsInLevel(1, 3);
        Text coins = Field<Text>(Host.Build("{\"type\":\"CoinUpdater\"}").GetComponent<CoinUpdater>(), "countText");
        Text stars = Field<Text>(Host.Build("{\"type\":\"StarCounter\"}").GetComponent<StarCounter>(), "countText");
        Host.RunFrames(1);
        Assert.Equal("100", coins.text);
        Assert.Equal("3", stars.text);

        // As on the challenge HUD, the rise from 100 to 160 is animated while the drop to 60 is
        // immediate.
        GameRecord.AddCoin(60);
        Host.RunSeconds(0.25f);
        Assert.InRange(int.Parse(coins.text), 101, 159);
        Host.RunSeconds(0.3f);
        Assert.Equal("160", coins.text);
        GameRecord.SubCoin(100);
        Assert.Equal("60", coins.text);
        // With the second argument true, the volume 60 is formatted as "Unlimited".
        Assert.Equal("Unlimited", Formatter.FormatInkVolume(60, true));
    }

    [Fact]
    public void CoinButtonReplacesTheShowingDialogWithTheShopOnItsCoinTab()
    {
        // A prompt is showing when the coin button is clicked; the click closes it and opens the
        // shop.
        DialogManager.Instance.ShowDialog(DialogType.PromptDialog, new PromptDialogContext("Title", "Message"));
        CoinCanvasBtn button = Host.Build("{\"type\":\"CoinCanvasBtn\"}").GetComponent<CoinCanvasBtn>();
        Host.RunFrames(1);

        Assert.True(Host.Click(button.CoinTextBtn));
        Host.RunFrames(1);
        ShopDialog shop = Object.FindObjectOfType<ShopDialog>();
        Assert.NotNull(shop);
        // The shop opens on its coin tab, which is the non-interactable one, while the ball tab
        // stays clickable.
        Assert.False(Field<Button>(shop, "coinTab").interactable);
        Assert.True(Field<Button>(shop, "ballTab").interactable);
        Assert.Null(Object.FindObjectOfType<PromptDialog>());
        Assert.False(DialogManager.Instance.IsDialogShowing(DialogType.PromptDialog));
    }
}
