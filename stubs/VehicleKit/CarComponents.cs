// Stand-in for the vehicle kit's car parts holder (CarComponents), with the members the game
// added (isTaxi, fuel_data, path_points, material_car, camera_get_in_left): the triggers where the
// player gets in, the seats a character sits on from either side, whether the car is being driven,
// the points around the car (0-3 the corners, 4 and 5 the doors), the camera's place by the
// driver's door, the car's paint (lit by the day and night) and its fuel.
using UnityEngine;

public class CarComponents : MonoBehaviour
{
    public Transform getIn_trigger;
    public Transform handleTrigger;
    public Transform handleTrigger_right;
    public Transform sitPoint;
    public Transform sitPoint_right;
    public bool driving;
    public Transform[] path_points = new Transform[0];
    public Transform camera_get_in_left;
    public bool isTaxi;
    public Material material_car;
    public Fuel_data fuel_data = new Fuel_data();
}
