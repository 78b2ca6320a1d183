/*
 * Writes each vehicle's three upgrade levels to PlayerPrefs under keys numbered from 1, such as
 * Vehicle1EngineLevel, then saves. VehicleManager.vehicleArray must already be set, which
 * VehicleManager's Awake does.
 */
using UnityEngine;

public static class SaveandLoad
{
    public static void Save()
    {
        for (int i = 0; i < VehicleManager.vehicleArray.Length; i++)
        {
            VehicleManager.Vehicle vehicle = VehicleManager.vehicleArray[i];
            PlayerPrefs.SetInt("Vehicle" + (i + 1) + "EngineLevel", vehicle.engineCurrentUpgradeLevel);
            PlayerPrefs.SetInt("Vehicle" + (i + 1) + "HandlingLevel", vehicle.handlingCurrentUpgradeLevel);
            PlayerPrefs.SetInt("Vehicle" + (i + 1) + "BrakeLevel", vehicle.brakeCurrentUpgradeLevel);
        }
        PlayerPrefs.Save();
    }
}
