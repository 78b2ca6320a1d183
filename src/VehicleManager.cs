using UnityEngine;

public class VehicleManager : MonoBehaviour
{
    [System.Serializable]
    public class Vehicle
    {
        // Levels run from 1 to 4; going up from level n costs the price at [n - 1].
        public int engineCurrentUpgradeLevel = 1, handlingCurrentUpgradeLevel = 1, brakeCurrentUpgradeLevel = 1;
        public int[] engineUpgradePrice, handlingUpgradePrice, brakeUpgradePrice;
    }

    public static Vehicle[] vehicleArray;

    // Set in the inspector.
    public Vehicle[] vehicles;

    private void Awake()
    {
        vehicleArray = vehicles;
    }
}
