// Stand-in for the vehicle kit's driver on the player (DriveVehicle): CanDrive(false) takes the
// vehicles from the player (GameControl then refuses to get in) until CanDrive(true).
using UnityEngine;

public class DriveVehicle : MonoBehaviour
{
    public bool canDrive = true;

    public void CanDrive(bool value)
    {
        canDrive = value;
    }
}
