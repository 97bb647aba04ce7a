// Stand-in for the vehicle kit's on-foot follow camera (PlayerCamera), with the members the
// game added (Look_camera, Look_camera_forward). It keeps the camera behind its target each
// frame; coming on, it has the kit's GameControl see whether the player still rides.
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    public Transform target;
    public float distance = 4f, height = 2f;
    float yaw, pitch = 15f;

    void OnEnable()
    {
        var control = GetComponent<GameControl>();
        if (control) control.Player_camera_on();
    }

    void LateUpdate()
    {
        if (!target) return;
        var rot = Quaternion.Euler(pitch, yaw, 0f);
        transform.position = target.position + Vector3.up * height - rot * Vector3.forward * distance;
        transform.rotation = rot;
    }

    /// <summary>Turns the camera round the player: angle from the player's facing, height angle, distance.</summary>
    public void Look_camera(float angle, float height_angle, float dist)
    {
        if (target) yaw = target.eulerAngles.y + angle;
        pitch = height_angle;
        distance = dist;
    }

    /// <summary>Turns the camera to look the way the player faces.</summary>
    public void Look_camera_forward()
    {
        if (target) yaw = target.eulerAngles.y;
    }
}
