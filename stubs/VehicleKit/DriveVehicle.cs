// Stand-in for the vehicle kit's driver on the player (DriveVehicle): CanDrive(false) takes the
// vehicles from the player (GameControl then refuses to get in) until CanDrive(true). The car
// door's sounds (0 opening, 1 closing) are kept in a static array, for every character that gets
// in or out of a car.
using UnityEngine;

public class DriveVehicle : MonoBehaviour
{
    public bool canDrive = true;
    public AudioSource[] aSources_car = new AudioSource[0];
    public static AudioSource[] ASource_car = new AudioSource[0];

    void Start()
    {
        ASource_car = aSources_car;
    }

    public void CanDrive(bool value)
    {
        canDrive = value;
    }
}
