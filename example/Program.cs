// Does the engine's part for the vehicle selection menu scene: builds it as the editor would, then sends
// each typed button press to the menu, runs a frame and prints the screen.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// BuildScene sets these and replaces them on every call; Main, PrintScreen and the tests read
    /// them.
    /// </summary>
    public static VehicleMenuManager menu;
    public static StartEffectOnTrigger checkpoint;
    public static Collider player, car;

    /// <summary>
    /// AddComponent registers a MonoBehaviour with Frame, so a script made here gets Awake and
    /// Start on the next Frame.Run, not now.
    /// </summary>
    private static T Add<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    /// <summary>
    /// One price per step up from levels 1, 2 and 3; for example Prices(150) gives 150, 300, 450.
    /// </summary>
    private static int[] Prices(int step)
    {
        return new[] { step, 2 * step, 3 * step };
    }

    public static void BuildScene(int coins)
    {
        // Drops the scripts of an earlier scene so that a rebuilt scene's Frame.Run doesn't call
        // them again.
        Frame.NewScene();
        UserPrefs.totalCoins = coins;
        UserPrefs.currentVehicle = 1;
        UserPrefs.vehicleUnlockArray = new[] { true, false, false };

        // The two-argument ChangeState plays this source, so it must be set before any button that
        // plays the click.
        Add<GameManager>("GameManager").buttonClickSound = Add<AudioSource>("ButtonClickSound");
        Add<GAManager>("GAManager");
        MenuManager menus = Add<MenuManager>("MenuManager");
        menus.menus = new[] { new GameObject("MainMenu"), new GameObject("VehicleSelectionMenu"), new GameObject("LevelSelectionMenu") };
        // Only the vehicle menu starts active and currentMenu 1 matches it, so a switch goes to
        // index 0 or 2.
        menus.menus[0].SetActive(false);
        menus.menus[2].SetActive(false);
        menus.currentMenu = 1;
        // Vehicle i gets engine steps of 100·i, handling 150·i and brake 50·i; vehicle 2's engine
        // costs 200, 400, 600.
        Add<VehicleManager>("VehicleManager").vehicles = Enumerable.Range(1, 3).Select(i => new VehicleManager.Vehicle
        {
            engineUpgradePrice = Prices(100 * i), handlingUpgradePrice = Prices(150 * i), brakeUpgradePrice = Prices(50 * i)
        }).ToArray();

        // The script sits on the menu object itself, so once another menu opens, its messages and
        // its Update stop.
        menu = menus.menus[1].AddComponent<VehicleMenuManager>();
        menu.coinsLabel = Add<UILabel>("CoinsLabel");
        menu.priceLabel = Add<UILabel>("PriceLabel");
        menu.engineBar = Add<UISprite>("EngineBar");
        menu.steerBar = Add<UISprite>("SteerBar");
        menu.accelBar = Add<UISprite>("AccelBar");
        menu.speedAddBtn = new GameObject("SpeedAdd");
        menu.handlingAddBtn = new GameObject("HandlingAdd");
        menu.accelAddBtn = new GameObject("AccelAdd");
        menu.upgradesPanel = new GameObject("UpgradesPanel");
        menu.lockedPanel = new GameObject("LockedPanel");
        menu.platform = new GameObject("Platform");
        menu.platform.transform.localPosition = new Vector3(0, 12, 0);
        menu.vehicles = new[] { new GameObject("Vehicle1"), new GameObject("Vehicle2"), new GameObject("Vehicle3") };
        // Index 0 is vehicle 1; price is what unlocking costs.
        menu.stats = new[] { new VehicleStats { price = 0 }, new VehicleStats { price = 500 }, new VehicleStats { price = 2000 } };

        checkpoint = Add<StartEffectOnTrigger>("Checkpoint");
        // The effect is the checkpoint's first child, reached by GetChild(0).
        new GameObject("Effect").transform.SetParent(checkpoint.transform);
        player = Add<Collider>("Player");
        // Only the player is tagged "Player"; the car stays "Untagged".
        player.gameObject.tag = "Player";
        car = Add<Collider>("Car");
    }

    /// <summary>
    /// Space-separated names of the active objects; an empty string if none is active.
    /// </summary>
    private static string On(params GameObject[] objects)
    {
        return string.Join(" ", objects.Where(o => o.activeSelf).Select(o => o.name));
    }

    private static void PrintScreen()
    {
        Console.WriteLine("coins " + menu.coinsLabel.text + " | vehicle " + On(menu.vehicles) + " | platform y " + menu.platform.transform.localPosition.y);
        Console.WriteLine("bars " + menu.engineBar.fillAmount + " " + menu.steerBar.fillAmount + " " + menu.accelBar.fillAmount
            + " | on: " + On(menu.speedAddBtn, menu.handlingAddBtn, menu.accelAddBtn, menu.upgradesPanel, menu.lockedPanel)
            + " | price " + menu.priceLabel.text);
        Console.WriteLine("state " + GameManager.Instance.currentState + " | popup " + Constants.POPUP_MESSAGE
            + " | coins needed " + VehicleUpgradeMenuListener.CoinsNeeded + " | menu " + On(MenuManager.Instance.menus)
            + " | effect " + (checkpoint.effectToStart.activeSelf ? "on" : "off"));
    }

    public static void Main(string[] args)
    {
        // args[0] is the starting coin count and must parse as an int.
        BuildScene(int.Parse(args[0]));
        // The first frame runs every Awake and Start, which sets the singletons' Instance fields
        // that PrintScreen reads.
        Frame.Run();
        PrintScreen();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                if (line.StartsWith("Trigger "))
                {
                    // "Trigger Player" sends the player's collider; any other "Trigger " line
                    // sends the car's.
                    checkpoint.gameObject.SendMessage("OnTriggerEnter", line == "Trigger Player" ? player : car);
                }
                else
                {
                    // The line names a method; a name that matches no method does nothing, and
                    // after the menu object is switched off the message is dropped.
                    menu.gameObject.SendMessage(line.Trim());
                }
            }
            catch (TargetInvocationException e)
            {
                // As in the engine, a script's exception is logged and the game goes on.
                Console.WriteLine(e.InnerException.Message);
            }
            // Runs a frame so that Update refreshes the labels and bars before printing.
            Frame.Run();
            PrintScreen();
        }
    }
}
