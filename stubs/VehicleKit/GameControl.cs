// Stand-in for the vehicle kit's enter/exit control (GameControl) on the main camera. Getting in
// is the kit's action behind the player's button: the vehicle becomes the vehicle camera's
// target, the vehicle camera goes on and the player camera off, and the player rides in the
// vehicle, on its seat (the car's sitPoint, else the vehicle's own place), unless the player's
// DriveVehicle has been told it cannot drive. GetOutVehicle undoes it, and the player steps off
// beside the vehicle at the end of that frame: the game takes a parented player for a rider and
// reads it in the same frame as the get-out (Pizza's arrival at the client). The kit, compiled
// with the game, also marked the game's HUD (GameUI.isDriver); here that field is set by name.
// The player's camera coming back on while the player still rides (the game put him on foot
// itself, as an arrest's release does) takes him off the vehicle where the game stood him.
using System.Collections;
using UnityEngine;

public class GameControl : MonoBehaviour
{
    public void GetInVehicle(GameObject vehicle)
    {
        if (!CanGetIn(vehicle)) { Debug.Log("GameControl: " + vehicle.name + " cannot be entered now"); return; }
        var player = GetComponent<PlayerCamera>().target;
        var driver = player.GetComponent<DriveVehicle>();
        if (driver && !driver.canDrive) return;
        var car = vehicle.GetComponent<CarComponents>();
        player.SetParent(vehicle.transform);
        player.position = car && car.sitPoint ? car.sitPoint.position : vehicle.transform.position;
        player.gameObject.SetActive(false);
        var vehicleCamera = GetComponent<VehicleCamera>();
        vehicleCamera.target = vehicle.transform;
        vehicleCamera.enabled = true;
        GetComponent<PlayerCamera>().enabled = false;
        SetDriver(true);
    }

    public void GetOutVehicle()
    {
        var playerCamera = GetComponent<PlayerCamera>();
        var vehicleCamera = GetComponent<VehicleCamera>();
        var player = playerCamera.target;
        var vehicle = vehicleCamera.target;
        if (vehicle && player.parent == vehicle) StartCoroutine(StepOff(player, vehicle));
        player.gameObject.SetActive(true);
        vehicleCamera.enabled = false;
        playerCamera.enabled = true;
        SetDriver(false);
    }

    IEnumerator StepOff(Transform player, Transform vehicle)
    {
        yield return new WaitForEndOfFrame();
        if (player.parent != vehicle) yield break;
        player.SetParent(null);
        player.position = vehicle.position - vehicle.right * 2f;
        player.rotation = Quaternion.Euler(0f, vehicle.eulerAngles.y, 0f);
    }

    /// <summary>Called by the player's camera when it comes on.</summary>
    internal void Player_camera_on()
    {
        var player = GetComponent<PlayerCamera>().target;
        var vehicle = GetComponent<VehicleCamera>() ? GetComponent<VehicleCamera>().target : null;
        if (!player || !vehicle || player.parent != vehicle || player.gameObject.activeSelf) return;
        player.SetParent(null);
        player.gameObject.SetActive(true);
        SetDriver(false);
    }

    /// <summary>A vehicle whose get-in trigger, or each of whose door handles, is switched off cannot be entered.</summary>
    static bool CanGetIn(GameObject vehicle)
    {
        var car = vehicle.GetComponent<CarComponents>();
        if (car) return (!car.getIn_trigger || car.getIn_trigger.gameObject.activeSelf) && (!car.handleTrigger || car.handleTrigger.gameObject.activeSelf || (car.handleTrigger_right && car.handleTrigger_right.gameObject.activeSelf));
        var bike = vehicle.GetComponent<BikeComponents>();
        if (bike) return (!bike.get_in_trigger || bike.get_in_trigger.gameObject.activeSelf) && (!bike.handleTrigger || bike.handleTrigger.gameObject.activeSelf);
        return true;
    }

    void SetDriver(bool isDriver)
    {
        var hud = GetComponent("GameUI");
        var field = hud != null ? hud.GetType().GetField("isDriver") : null;
        if (field != null) field.SetValue(hud, isDriver);
    }
}
