/// <summary>
/// The player's power charges: pickups add to them (powersmove), the power buttons spend them.
/// </summary>
[System.Serializable]
public class PlayerRepository
{
    [System.NonSerialized]
    public static int DESTRYER_POWER_COUNT = 0;
    [System.NonSerialized]
    public static int FLY_POWER_COUNT = 0;
    [System.NonSerialized]
    public static int INVISIBLE_POWER_COUNT = 0;
    [System.NonSerialized]
    public static int NOS_POWER_COUNT = 0;
    [System.NonSerialized]
    public static int SHIELD_POWER_COUNT = 0;
}
