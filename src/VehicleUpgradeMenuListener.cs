using UnityEngine;

public class VehicleUpgradeMenuListener : MonoBehaviour
{
    // The coins still missing, for the out-of-coins screen.
    public static int CoinsNeeded;
}
