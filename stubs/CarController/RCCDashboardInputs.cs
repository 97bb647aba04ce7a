// Stand-in for the car controller's dashboard inputs (RCCDashboardInputs), with the fuel members
// the game added: the fuel data of the car driven (the vehicle camera's target), and its fuel
// (0..1) as stored under the car's key, read again by Set_fuel_data.
using UnityEngine;

public class RCCDashboardInputs : MonoBehaviour
{
    public Fuel_data fuel_data = new Fuel_data();
    public static float fuel_current;

    /// <summary>Takes a car's fuel data (null: keeps the current one) and reads its stored fuel.</summary>
    public void Set_fuel_data(Fuel_data data)
    {
        if (data != null) fuel_data = data;
        fuel_current = PlayerPrefs.GetFloat(fuel_data.fuel_pp_key);
    }

    void Update()
    {
        var vehicle = Camera.main.GetComponent<VehicleCamera>().target;
        var car = vehicle ? vehicle.GetComponent<CarComponents>() : null;
        if (car && car.fuel_data != fuel_data) Set_fuel_data(car.fuel_data);
    }
}
