// Stand-in for the vehicle kit's car parts holder (CarComponents): marks a car, with the members
// the game added: the car's paint (material_car, lit by the day and night) and its fuel data
// (fuel_pp_key, the PlayerPrefs key of its fuel level).
using UnityEngine;

public class CarComponents : MonoBehaviour
{
    public Material material_car;
    public Fuel_data fuel_data;

    [System.Serializable]
    public class Fuel_data
    {
        public string fuel_pp_key;
    }
}
