/// <summary>
/// Per-vehicle data; price is the coins that unlocking it takes.
/// </summary>
[System.Serializable]
public class VehicleStats
{
    public int price;
}
