/*
 * Runs a vehicle-selection menu that cycles through a fixed array of vehicle models on a platform,
 * stores the choice in the 1-based UserPrefs.currentVehicle, and shows that vehicle's upgrade bars
 * and lock state. Buying and upgrading happen in two stages. First, UpgradeSpeed, UpgradeHandling,
 * UpgradeAccleration or BuyVehicle checks coins, sets a popup message and switches GameManager to
 * a confirm or out-of-coins state. Then the matching Apply method or VehiclePurchaseSuccessfull
 * deducts coins, raises the level or unlock flag, refreshes the display and saves. The refresh
 * runs in coroutines that wait for end of frame before reading the shared static state.
 */
using System.Collections;
using UnityEngine;

public class VehicleMenuManager : MonoBehaviour
{
    public UILabel coinsLabel;
	public GameObject upgradesPanel;

    public GameObject platform;
    public GameObject  lockedPanel;

    public GameObject[] vehicles;
    public VehicleStats[] stats;

    [Header("Vehicle Attributes")]
    public UISprite engineBar;
    public UISprite steerBar, accelBar;

    /// <summary>
    /// Resting local y of the platform, captured in Start. Each vehicle switch drops the platform
    /// below this and tweens it back up.
    /// </summary>
    private float posy;

    public UILabel priceLabel;
    public UILabel carlabel;

    public GameObject speedAddBtn;
    public GameObject accelAddBtn;
    public GameObject handlingAddBtn;

    private void Start()
    {
        // Read before any tween has moved the platform, so it holds the layout position.
        posy = platform.transform.localPosition.y;
        SetVehicleStatus();
    }

    private void Update()
    {
        // Polled every frame, so coin changes made by the store, ads or purchases appear without
        // any explicit notification.
        coinsLabel.text = UserPrefs.totalCoins.ToString();
    }

    public void Play()
    {
        // currentVehicle is 1-based, so vehicle 3 reads unlock flag index 2. A locked vehicle
        // sends Play into the purchase flow instead of advancing the menu.
        if (UserPrefs.vehicleUnlockArray[UserPrefs.currentVehicle - 1])
        {
            SingeltonBase<GAManager>.Instance.LogDesignEvent("VehicleSelectionMenu:Vehicle" + UserPrefs.currentVehicle + "Selected");
            SingeltonBase<MenuManager>.Instance.SwitchNextMenu();
        }
        else
        {
            BuyVehicle();
        }
    }

    public void Back()
    {
        SingeltonBase<MenuManager>.Instance.SwitchPreviousMenu();
    }

    public void Shop()
    {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
    }

    public void FreeCoins()
    {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.FREECOINS);
        UnityAdsHelper.isRewardedAd = true;
        UnityAdsHelper.ShowAd("rewardedVideo");
    }

    /// <summary>
    /// 0-based mirror of UserPrefs.currentVehicle - 1. EnableSelectedCar overwrites it from
    /// UserPrefs at end of frame, so UserPrefs is the value that persists.
    /// </summary>
    int currentVehicleIndex;

    public void NextVehicle()
    {
        vehicles[currentVehicleIndex].SetActive(false);
        // Wraps around: with 5 vehicles, index 4 goes to 0.
        currentVehicleIndex = (currentVehicleIndex == vehicles.Length - 1) ? 0 : currentVehicleIndex + 1;
        UserPrefs.currentVehicle = currentVehicleIndex + 1;
        vehicles[currentVehicleIndex].SetActive(true);

        // Next starts the platform at y -30 and eases it back over 0.8s. PreviousVehicle uses -15
        // and 0.6s.
        platform.transform.localPosition = new Vector3(platform.transform.localPosition.x, -30, platform.transform.localPosition.z);
        iTween.MoveTo(platform, iTween.Hash("y", posy, "time", 0.8f, "isLocal", true, "easeType", iTween.EaseType.easeOutCubic));
        SetVehicleStatus();
    }

    public void PreviousVehicle()
    {
        vehicles[currentVehicleIndex].SetActive(false);
        // Wraps backward: index 0 goes to Length - 1, which is 4 with 5 vehicles.
        currentVehicleIndex = (currentVehicleIndex == 0) ? vehicles.Length - 1 : currentVehicleIndex - 1;
        UserPrefs.currentVehicle = currentVehicleIndex + 1;
        vehicles[currentVehicleIndex].SetActive(true);

        platform.transform.localPosition = new Vector3(platform.transform.localPosition.x, -15, platform.transform.localPosition.z);

        iTween.MoveTo(platform, iTween.Hash("y", posy, "time", 0.6f, "isLocal", true, "easeType", iTween.EaseType.easeOutCubic));

        SetVehicleStatus();
    }

    private void SetVehicleStatus()
    {
        // Both coroutines wait until end of frame and then read UserPrefs.currentVehicle, so they
        // show whatever selection holds at that point.
        StartCoroutine(SetVehicleUpgradesStatus());
        StartCoroutine(EnableSelectedCar());
    }

    IEnumerator EnableSelectedCar()
    {
        yield return new WaitForEndOfFrame();

        // Resyncs the index from UserPrefs and activates only that model, so a selection changed
        // outside this class is still shown correctly.
        currentVehicleIndex = UserPrefs.currentVehicle - 1;

        for (int i = 0; i < vehicles.Length; i++)
        {
            if (currentVehicleIndex == i)
            {
                vehicles[i].SetActive(true);
            }
            else
            {
                vehicles[i].SetActive(false);
            }
        }
    }

    private IEnumerator SetVehicleUpgradesStatus()
    {
        yield return new WaitForEndOfFrame();

        // Levels are divided by 4, so level 2 fills half a bar and level 4 fills it. The Upgrade
        // methods stop at level 4. The acceleration bar shows the brake level.
        engineBar.fillAmount = VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].engineCurrentUpgradeLevel/4f;
        steerBar.fillAmount = VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].handlingCurrentUpgradeLevel/4f;
        accelBar.fillAmount = VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].brakeCurrentUpgradeLevel/4f;

        if (UserPrefs.vehicleUnlockArray[UserPrefs.currentVehicle - 1])
        {
            upgradesPanel.SetActive(true);
            lockedPanel.SetActive(false);

            speedAddBtn.SetActive(true);
            handlingAddBtn.SetActive(true);
            accelAddBtn.SetActive(true);
        }
        else
        {
            // The upgrades panel stays visible in both branches. A locked vehicle also gets the
            // locked overlay and its price, and all add buttons are hidden.
            upgradesPanel.SetActive(true);
            lockedPanel.SetActive(true);

            speedAddBtn.SetActive(false);
            handlingAddBtn.SetActive(false);
            accelAddBtn.SetActive(false);

            priceLabel.text = "" + stats[UserPrefs.currentVehicle - 1].price;
        }

        // Runs after the lock branch, so an unlocked stat at full level (fill 1) loses its add
        // button as well.
        if (engineBar.fillAmount >= 1)
        {
            speedAddBtn.SetActive(false);
        }

        if (steerBar.fillAmount >= 1)
        {
            handlingAddBtn.SetActive(false);
        }

        if (accelBar.fillAmount >= 1)
        {
            accelAddBtn.SetActive(false);
        }
    }

    public void ApplySpeedUpgrade()
    {
        // The price table is indexed by level - 1: a vehicle at level 1 pays element 0. The level
        // must therefore be at least 1. No coin or level check happens here, because UpgradeSpeed
        // does both before entering the confirm state.
        int price = VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].engineUpgradePrice
                    [(VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].engineCurrentUpgradeLevel) - 1];
        SingeltonBase<GameManager>.Instance.SubtractCoins(price);
        VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].engineCurrentUpgradeLevel++;
        // The display is refreshed first and the progress is then saved through SaveandLoad,
        // unlike the unlock path, which uses UserPrefs.Save.
        SetVehicleStatus();
        SaveandLoad.Save();
    }

    public void ApplyHandlingUpgarde()
    {
        int price = VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].handlingUpgradePrice
                    [(VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].handlingCurrentUpgradeLevel) - 1];
        SingeltonBase<GameManager>.Instance.SubtractCoins(price);
        VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].handlingCurrentUpgradeLevel++;
        SetVehicleStatus();
        SaveandLoad.Save();
    }

    public void ApplyAccelerationUpgarde()
    {
        // The acceleration upgrade reads and raises the brake fields.
        int price = VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].brakeUpgradePrice
                    [(VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].brakeCurrentUpgradeLevel) - 1];
        SingeltonBase<GameManager>.Instance.SubtractCoins(price);
        VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].brakeCurrentUpgradeLevel++;
        SetVehicleStatus();
        SaveandLoad.Save();
    }

    public void UpgradeSpeed()
    {
        // At level 4 or above the call does nothing: no popup and no state change.
        if (VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].engineCurrentUpgradeLevel < 4)
        {
            int speedUpgradePrice = VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].engineUpgradePrice
                                    [(VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].engineCurrentUpgradeLevel) - 1];
            // Coins exactly equal to the price are enough.
            if (UserPrefs.totalCoins >= speedUpgradePrice)
            {
                // The popup text is passed through the static Constants.POPUP_MESSAGE, which has
                // to be set before the state change that shows it.
                Constants.POPUP_MESSAGE = "Upgrade speed for " + speedUpgradePrice + " coins?";
                SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.CONFIRMENGINEUPGRADE);
            }
            else
            {
                // The shortfall is kept for the out-of-coins screen. For example, a price of 300
                // with 120 coins stores 180.
                VehicleUpgradeMenuListener.CoinsNeeded = (speedUpgradePrice - UserPrefs.totalCoins);
                string.Format("You need {0} more coins to unlock. \n Buy more?", VehicleUpgradeMenuListener.CoinsNeeded);
                SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.OUTOFCOINSWHEELUPGRADE);
            }
        }
    }

    public void UpgradeHandling()
    {
        if (VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].handlingCurrentUpgradeLevel < 4)
        {
            int handlingUpgradePrice = VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].handlingUpgradePrice
                                       [(VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].handlingCurrentUpgradeLevel) - 1];
            if (UserPrefs.totalCoins >= handlingUpgradePrice)
            {
                Constants.POPUP_MESSAGE = "Upgrade handling for " + handlingUpgradePrice + " coins?";
                SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.CONFIRMSTEERINGUPGRADE);
            }
            else
            {
                VehicleUpgradeMenuListener.CoinsNeeded = (handlingUpgradePrice - UserPrefs.totalCoins);
                string.Format("You need {0} more coins to unlock. \n Buy more?", VehicleUpgradeMenuListener.CoinsNeeded);
                SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.OUTOFCOINSWHEELUPGRADE);
            }
        }
    }

    public void UpgradeAccleration()
    {
        if (VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].brakeCurrentUpgradeLevel < 4)
        {
            int accelerationUpgradePrice = VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].brakeUpgradePrice
                                           [(VehicleManager.vehicleArray[UserPrefs.currentVehicle - 1].brakeCurrentUpgradeLevel) - 1];
            if (UserPrefs.totalCoins >= accelerationUpgradePrice)
            {
                Constants.POPUP_MESSAGE = "Upgrade acceleration for " + accelerationUpgradePrice + " coins?";
                // The acceleration confirm goes through the brakes confirmation state, matching
                // the brake fields it upgrades.
                SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.CONFIRMBRAKESUPGRADE);
            }
            else
            {
                VehicleUpgradeMenuListener.CoinsNeeded = (accelerationUpgradePrice - UserPrefs.totalCoins);
                string.Format("You need {0} more coins to unlock. \n Buy more?", VehicleUpgradeMenuListener.CoinsNeeded);
                // All three stat upgrades share the same out-of-coins state. Only the vehicle
                // purchase uses OUTOFCOINS.
                SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.OUTOFCOINSWHEELUPGRADE);
            }
        }
    }

    public void BuyVehicle()
    {
        // The vehicle price comes from the stats array here, not from VehicleManager. The stats
        // array has to be ordered like the vehicles.
        int vehiclePrice = stats[UserPrefs.currentVehicle - 1].price;
        if (UserPrefs.totalCoins >= vehiclePrice)
        {
            Constants.POPUP_MESSAGE = "Do you want to unlock \n this bike for $ " + vehiclePrice + "?";
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.VEHICLEUNLOCK);
        }
        else
        {
            // The shortfall is stored the same way as for upgrades, for example price 500 with 200
            // coins gives 300.
            VehicleUpgradeMenuListener.CoinsNeeded = (vehiclePrice - UserPrefs.totalCoins);
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.OUTOFCOINS);
        }
    }

    public void VehiclePurchaseSuccessfull()
    {
        // Called after the unlock is confirmed, with the same currentVehicle that BuyVehicle
        // priced. The coin check was done before the confirm state, and this method repeats none
        // of it.
        SingeltonBase<GAManager>.Instance.LogDesignEvent("VehicleSelectionMenu:Vehicle" + UserPrefs.currentVehicle + "Unlocked");
        int vehiclePrice = stats[UserPrefs.currentVehicle - 1].price;
        SingeltonBase<GameManager>.Instance.SubtractCoins(vehiclePrice);
        UserPrefs.vehicleUnlockArray[UserPrefs.currentVehicle - 1] = true;
        // The unlock flag is written before saving, so the persisted state includes the unlock.
        // The refresh afterwards replaces the locked panel with the upgrade buttons.
        UserPrefs.Save();
        SetVehicleStatus();
    }
}
