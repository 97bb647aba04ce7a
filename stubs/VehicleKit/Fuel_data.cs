// Stand-in for the fuel data the game added to the vehicle kit and the car controller's
// dashboard: the PlayerPrefs key of a vehicle's fuel (0..1), its tank size, and whether it
// never runs dry.
[System.Serializable]
public class Fuel_data
{
    public bool isInfinityFuel;
    public string fuel_pp_key;
    public float fuel_max_value = 40f;
}
