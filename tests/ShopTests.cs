/*
 * Checks ShopDialog purchases: coin packs paid through the platform and credited by
 * PaymentController, balls bought with coins, and a rewarded video that pays coins. Each test
 * installs its own TestPlatform, whose Calls list records purchase requests, and opens the shop on
 * a chosen tab. Coins granted by the shop land after a flight animation, so the tests advance the
 * host clock before reading GameRecord.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ShopTests : GameTest
{
    /// <summary>
    /// A new TestPlatform for each test; the ball test installs it again after ResetWorld.
    /// </summary>
    private readonly TestPlatform platform = new TestPlatform();

    public ShopTests()
    {
        Reg.PlatformAPI = platform;
    }

    /// <summary>
    /// Tab 1 opens on the coin packs and tab 2 on the balls.
    /// </summary>
    private static ShopDialog OpenShop(int tab)
    {
        return Show<ShopDialog>(DialogType.ShopDialog, new ShopDialogContext { Tab = tab });
    }

    private static Button PackButton(ShopDialog shop, int index)
    {
        // Index 0 buys coin_1 and index 1 coin_2.
        return Field<Button>(Field<List<ShopCoinElement>>(shop, "ShopCoinItems")[index], "buyButton");
    }

    [Fact]
    public void CoinPackIsCreditedOnlyOnThePlatformsSuccessAnswerAfterItsFlight()
    {
        ShopDialog shop = OpenShop(1);
        Assert.True(Field<RectTransform>(shop, "coinScroScrollView").gameObject.activeSelf);
        Assert.False(Field<RectTransform>(shop, "ballScroScrollView").gameObject.activeSelf);
        ShopCoinElement pack = Field<List<ShopCoinElement>>(shop, "ShopCoinItems")[1];
        Assert.Equal("$1.99", Field<Text>(pack, "priceText").text);
        Assert.Equal("1200", Field<Text>(pack, "coinext").text);

        // Clicking asks the platform once to buy coin_2, and nothing is credited without its
        // answer.
        Assert.True(Host.Click(PackButton(shop, 1)));
        Assert.Equal("Buy coin_2", Assert.Single(platform.Calls, c => c.StartsWith("Buy")));
        Host.RunSeconds(2f);
        Assert.Equal(0, GameRecord.CoinCount);

        // On success ten coins take flight; 1.5 seconds in, nothing is credited yet.
        PaymentController.Instance.OnPaymentSuccess("coin_2");
        Transform flying = Field<GameObject>(shop, "coinAnimContainer").transform;
        Assert.Equal(10, flying.childCount);
        Host.RunSeconds(1.5f);
        Assert.Equal(0, GameRecord.CoinCount);
        // Closing the shop while the coins fly does not lose the paid pack.
        Assert.True(Host.Click(Field<Button>(shop, "backButton")));
        Assert.False(DialogManager.Instance.IsDialogShowing());
        // The 1200 coins land 1.7 seconds after the answer, with the shop already closed.
        Host.RunSeconds(0.2f);
        Assert.Equal(1200, GameRecord.CoinCount);
    }

    [Fact]
    public void PaymentAnswersForOtherPacksAreIgnoredAndAFailureToasts()
    {
        ShopDialog shop = OpenShop(0);
        // A success answer before any purchase is ignored.
        PaymentController.Instance.OnPaymentSuccess("coin_1");
        Assert.True(Host.Click(PackButton(shop, 0)));
        // Answers for packs other than the one bought, success or failure, neither credit nor
        // toast.
        PaymentController.Instance.OnPaymentFailed("coin_2");
        PaymentController.Instance.OnPaymentSuccess("coin_3");
        Host.RunSeconds(2f);
        Assert.Equal(0, GameRecord.CoinCount);
        Assert.DoesNotContain("Pay Failed", Log);

        // A failure for the pack being bought toasts and credits nothing.
        PaymentController.Instance.OnPaymentFailed("coin_1");
        Assert.Contains("showToastAndroid,Pay Failed", Log);
        Host.RunSeconds(2f);
        Assert.Equal(0, GameRecord.CoinCount);
    }

    [Fact]
    public void BallsAreBoughtWithCoinsAndUsedAcrossARestart()
    {
        // 300 coins fall short of the 500 the second ball costs.
        GameRecord.AddCoin(300);
        ShopDialog shop = OpenShop(2);
        List<ShopBallElement> balls = Field<List<ShopBallElement>>(shop, "ShopBallItems");
        List<ShopCoinElement> packs = Field<List<ShopCoinElement>>(shop, "ShopCoinItems");
        // Tab 2 shows only balls, and each tab button switches which list is active.
        Assert.All(balls, ball => Assert.True(ball.gameObject.activeInHierarchy));
        Assert.All(packs, pack => Assert.False(pack.gameObject.activeInHierarchy));
        Assert.True(Host.Click(Field<Button>(shop, "coinTab")));
        Assert.All(balls, ball => Assert.False(ball.gameObject.activeInHierarchy));
        Assert.All(packs, pack => Assert.True(pack.gameObject.activeInHierarchy));
        Assert.True(Host.Click(Field<Button>(shop, "ballTab")));
        Assert.True(balls[0].gameObject.activeInHierarchy);

        Assert.Equal("USING", Field<Text>(balls[0], "useButtonText").text);
        Assert.Equal("500", Field<Text>(balls[1], "priceInfo").text);
        Button buy = Field<Button>(balls[1], "buyButton");
        // A purchase without enough coins toasts and leaves the balance.
        Assert.True(Host.Click(buy));
        Assert.Contains("showToastAndroid,No enough coins", Log);
        Assert.Equal(300, GameRecord.CoinCount);

        GameRecord.AddCoin(200);
        // With exactly 500 the purchase empties the balance, hides the buy button and puts the new
        // ball in use.
        Assert.True(Host.Click(buy));
        Assert.Equal(0, GameRecord.CoinCount);
        Assert.False(buy.gameObject.activeSelf);
        Assert.Equal("USING", Field<Text>(balls[1], "useButtonText").text);
        Assert.Equal("USE", Field<Text>(balls[0], "useButtonText").text);
        Assert.True(Host.Click(Field<Button>(balls[0], "useButton")));
        Assert.Equal("USING", Field<Text>(balls[0], "useButtonText").text);

        // After a restart the ball chosen last is still in use, the bought one shows USE, and the
        // third, never bought, has no use button.
        ResetWorld();
        Reg.PlatformAPI = platform;
        balls = Field<List<ShopBallElement>>(OpenShop(2), "ShopBallItems");
        Assert.Equal("USING", Field<Text>(balls[0], "useButtonText").text);
        Assert.Equal("USE", Field<Text>(balls[1], "useButtonText").text);
        Assert.False(Field<Button>(balls[2], "useButton").gameObject.activeSelf);
    }

    [Fact]
    public void ShopVideoPaysOneHundredOnlyForARewardedVideo()
    {
        // AndroidAdBridge.Instance is used only after its prefab is instantiated.
        Object.Instantiate(Resources.Load<GameObject>("Prefabs/AndroidAdBridge"));
        OpenShop(1);
        // A close without a reward pays nothing, even after two seconds.
        AndroidAdBridge.Instance.OnAdClosed("3");
        Host.RunSeconds(2f);
        Assert.Equal(0, GameRecord.CoinCount);

        // A reward followed by a close pays 100 once the 1.7-second flight is over.
        AndroidAdBridge.Instance.OnAdRewarded("3");
        AndroidAdBridge.Instance.OnAdClosed("3");
        Host.RunSeconds(1.7f);
        Assert.Equal(100, GameRecord.CoinCount);

        // A later video closed without its reward pays nothing.
        AndroidAdBridge.Instance.OnAdClosed("3");
        Host.RunSeconds(2f);
        Assert.Equal(100, GameRecord.CoinCount);
    }
}
