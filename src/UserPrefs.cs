/*
 * Keeps coins, the current vehicle and the unlock flags in static fields. Save writes them as
 * TotalCoins, CurrentVehicle and VehicleNUnlocked (1 or 0, with N from 1). vehicleUnlockArray must
 * be set before Save.
 */
using UnityEngine;

public static class UserPrefs
{
    public static int totalCoins;
    // 1-based: vehicle 1 is vehicleUnlockArray[0].
    public static int currentVehicle = 1;
    public static bool[] vehicleUnlockArray;

    public static void Save()
    {
        PlayerPrefs.SetInt("TotalCoins", totalCoins);
        PlayerPrefs.SetInt("CurrentVehicle", currentVehicle);
        for (int i = 0; i < vehicleUnlockArray.Length; i++)
        {
            PlayerPrefs.SetInt("Vehicle" + (i + 1) + "Unlocked", vehicleUnlockArray[i] ? 1 : 0);
        }
        PlayerPrefs.Save();
    }
}
