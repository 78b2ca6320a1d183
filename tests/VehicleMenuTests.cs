/*
 * Checks the vehicle selection menu through the example's scene. Each test rebuilds the scene with
 * Program.BuildScene and presses buttons by sending messages to the menu's object. It then asserts
 * on the labels, bars, active objects, game state, popup text, coins needed and saved prefs. Press
 * runs a frame after each message, so assertions see what Update shows. The raw SendMessage calls
 * in the trigger test assert without a frame.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scene is static (UserPrefs, the singletons, PlayerPrefs), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class VehicleMenuTests
{
    // The example's scene after its first frame: vehicle 1 unlocked, 2 and 3 for 500 and 2000; vehicle 1's upgrades
    // cost 100/200/300 (speed), 150/300/450 (handling), 50/100/150 (acceleration).
    private static VehicleMenuManager Scene(int coins)
    {
        Program.BuildScene(coins);
        Frame.Run();
        return Program.menu;
    }

    private static void Press(string button)
    {
        Program.menu.gameObject.SendMessage(button);
        // The frame lets Update redraw the labels and bars that the asserts read.
        Frame.Run();
    }

    private static void SetLevels(int level)
    {
        // Index 0 is vehicle 1, from the array that VehicleManager's Awake copied on the first
        // frame.
        VehicleManager.Vehicle vehicle = VehicleManager.vehicleArray[0];
        vehicle.engineCurrentUpgradeLevel = vehicle.handlingCurrentUpgradeLevel = vehicle.brakeCurrentUpgradeLevel = level;
    }

    [Fact]
    public void EffectStartsOnlyWhenThePlayerEnters()
    {
        Scene(0);
        // The checkpoint's only child, added in BuildScene.
        GameObject effect = Program.checkpoint.transform.GetChild(0).gameObject;
        Assert.False(effect.activeSelf);
        StringWriter log = new StringWriter();
        // Debug.Log and LogWarning write to Console, so this captures them.
        Console.SetOut(log);
        Program.checkpoint.gameObject.SendMessage("OnTriggerEnter", Program.car);
        Assert.False(effect.activeSelf);
        // The untagged car neither starts the effect nor logs anything.
        Assert.Equal("", log.ToString());
        Program.checkpoint.gameObject.SendMessage("OnTriggerEnter", Program.player);
        // A second entry by the player leaves the effect on.
        Program.checkpoint.gameObject.SendMessage("OnTriggerEnter", Program.player);
        Assert.True(effect.activeSelf);
        // A null effect makes the implicit bool false, which leads to the warning.
        Program.checkpoint.effectToStart = null;
        Program.checkpoint.gameObject.SendMessage("OnTriggerEnter", Program.player);
        Assert.Contains("Trigger but no effect initialized", log.ToString());
    }

    [Fact]
    public void StatusShowsBarsButtonsAndLockedPanel()
    {
        VehicleMenuManager menu = Scene(0);
        // Level 1 of 4 fills a quarter of the bar.
        Assert.Equal(0.25f, menu.engineBar.fillAmount);
        Assert.True(menu.speedAddBtn.activeSelf && menu.handlingAddBtn.activeSelf && menu.accelAddBtn.activeSelf);
        Assert.False(menu.lockedPanel.activeSelf);

        VehicleManager.vehicleArray[0].handlingCurrentUpgradeLevel = 2;
        // Vehicle 1 is now at levels 1, 2 and 4, so the bars read 0.25, 0.5 and 1 after returning,
        // and the top-level acceleration button hides.
        VehicleManager.vehicleArray[0].brakeCurrentUpgradeLevel = 4;
        Press("NextVehicle");
        Assert.True(menu.lockedPanel.activeSelf);
        // Vehicle 2's price comes from stats[1].
        Assert.Equal("500", menu.priceLabel.text);
        Assert.False(menu.speedAddBtn.activeSelf || menu.handlingAddBtn.activeSelf || menu.accelAddBtn.activeSelf);

        Press("PreviousVehicle");
        Assert.Equal(new[] { 0.25f, 0.5f, 1f }, new[] { menu.engineBar.fillAmount, menu.steerBar.fillAmount, menu.accelBar.fillAmount });
        Assert.True(menu.speedAddBtn.activeSelf && menu.handlingAddBtn.activeSelf);
        Assert.False(menu.accelAddBtn.activeSelf);
    }

    [Fact]
    public void CoinsLabelFollowsTheCoins()
    {
        VehicleMenuManager menu = Scene(100);
        UserPrefs.totalCoins = 250;
        // No press, just a frame: the label follows totalCoins on each Update.
        Frame.Run();
        Assert.Equal("250", menu.coinsLabel.text);
    }

    [Fact]
    public void BrowsingWrapsBothWays()
    {
        VehicleMenuManager menu = Scene(0);
        // Going back from vehicle 1 wraps to vehicle 3, and only that model is shown.
        Press("PreviousVehicle");
        Assert.Equal(3, UserPrefs.currentVehicle);
        Assert.Same(menu.vehicles[2], Assert.Single(menu.vehicles, v => v.activeSelf));
        Assert.Equal(12f, menu.platform.transform.localPosition.y);
        Press("NextVehicle");
        Assert.Same(menu.vehicles[0], Assert.Single(menu.vehicles, v => v.activeSelf));
    }

    [Fact]
    public void PlayStartsAnUnlockedVehicleOrOffersALockedOne()
    {
        Scene(600);
        // An unlocked vehicle moves on to the level selection menu, menus[2].
        Press("Play");
        Assert.True(MenuManager.Instance.menus[2].activeSelf);

        // A rebuild is needed because Play turned the vehicle menu off, and an inactive object
        // gets no messages.
        Scene(600);
        Press("NextVehicle");
        Press("Play");
        Assert.Equal(GameManager.GameState.VEHICLEUNLOCK, GameManager.Instance.currentState);
        // 600 coins cover vehicle 2's price of 500, so the unlock is offered with its price.
        Assert.Contains("500", Constants.POPUP_MESSAGE);
        Press("NextVehicle");
        Press("Play");
        Assert.Equal(GameManager.GameState.OUTOFCOINS, GameManager.Instance.currentState);
        // Vehicle 3 costs 2000, and 2000 − 600 = 1400 are missing.
        Assert.Equal(1400, VehicleUpgradeMenuListener.CoinsNeeded);

        // Back goes from menus[1] to the main menu, menus[0].
        Press("Back");
        Assert.True(MenuManager.Instance.menus[0].activeSelf);
    }

    [Fact]
    public void ShopAndFreeCoinsChangeTheState()
    {
        Scene(0);
        Press("FreeCoins");
        Assert.Equal(GameManager.GameState.FREECOINS, GameManager.Instance.currentState);
        // The ad callback clears the flag, and Advertisement.Show here calls back at once, so the
        // flag is false right after the press.
        Assert.False(UnityAdsHelper.isRewardedAd);
        Press("Shop");
        Assert.Equal(GameManager.GameState.STORE, GameManager.Instance.currentState);
    }

    [Theory]
    [InlineData("UpgradeSpeed", GameManager.GameState.CONFIRMENGINEUPGRADE, "speed", 200)]
    [InlineData("UpgradeHandling", GameManager.GameState.CONFIRMSTEERINGUPGRADE, "handling", 300)]
    [InlineData("UpgradeAccleration", GameManager.GameState.CONFIRMBRAKESUPGRADE, "acceleration", 100)]
    public void UpgradeRequestsAskForTheCurrentLevelsPrice(string button, GameManager.GameState confirm, string attribute, int price)
    {
        // At level 2 the price is index 1 of vehicle 1's steps: speed 200, handling 300,
        // acceleration 100.
        Scene(1000);
        SetLevels(2);
        Press(button);
        Assert.Equal(confirm, GameManager.Instance.currentState);
        Assert.Equal("Upgrade " + attribute + " for " + price + " coins?", Constants.POPUP_MESSAGE);

        // Being 30 coins short gives CoinsNeeded = price − coins = 30.
        UserPrefs.totalCoins = price - 30;
        Press(button);
        Assert.Equal(GameManager.GameState.OUTOFCOINSWHEELUPGRADE, GameManager.Instance.currentState);
        Assert.Equal(30, VehicleUpgradeMenuListener.CoinsNeeded);

        // Level 4 is the top, so even 1000 coins lead to the out-of-coins state, not a confirm.
        SetLevels(4);
        UserPrefs.totalCoins = 1000;
        Press(button);
        Assert.Equal(GameManager.GameState.OUTOFCOINSWHEELUPGRADE, GameManager.Instance.currentState);
    }

    [Theory]
    [InlineData("ApplySpeedUpgrade", 200, 3, 2, 2)]
    [InlineData("ApplyHandlingUpgarde", 300, 2, 3, 2)]
    [InlineData("ApplyAccelerationUpgarde", 100, 2, 2, 3)]
    public void ApplyingAnUpgradeTakesThePriceAndSavesTheLevel(string button, int price, int engine, int handling, int brake)
    {
        // The applied attribute goes from 2 to 3 and the others stay at 2; each bar reads level /
        // 4.
        VehicleMenuManager menu = Scene(1000);
        SetLevels(2);
        Press(button);
        // The level 2 price is taken from the 1000 coins.
        Assert.Equal(1000 - price, UserPrefs.totalCoins);
        Assert.Equal(new[] { engine / 4f, handling / 4f, brake / 4f }, new[] { menu.engineBar.fillAmount, menu.steerBar.fillAmount, menu.accelBar.fillAmount });
        Assert.Equal(new[] { engine, handling, brake },
            new[] { PlayerPrefs.GetInt("Vehicle1EngineLevel"), PlayerPrefs.GetInt("Vehicle1HandlingLevel"), PlayerPrefs.GetInt("Vehicle1BrakeLevel") });
    }

    [Fact]
    public void PurchaseUnlocksTheVehicle()
    {
        // Unlocking vehicle 2 leaves 600 − 500 = 100 coins.
        VehicleMenuManager menu = Scene(600);
        Press("NextVehicle");
        Press("VehiclePurchaseSuccessfull");
        Assert.Equal(100, UserPrefs.totalCoins);
        Assert.True(UserPrefs.vehicleUnlockArray[1]);
        // The flag was saved by UserPrefs.Save under Vehicle2Unlocked.
        Assert.Equal(1, PlayerPrefs.GetInt("Vehicle2Unlocked"));
        Assert.False(menu.lockedPanel.activeSelf);
    }
}
