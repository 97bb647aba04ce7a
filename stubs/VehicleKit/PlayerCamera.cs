// Stand-in for the vehicle kit's on-foot follow camera (PlayerCamera), with the members the
// game added (Look_camera_forward). It keeps the camera behind its target each frame.
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    public Transform target;
    public float distance = 4f, height = 2f;
    float yaw;

    void LateUpdate()
    {
        if (!target) return;
        var rot = Quaternion.Euler(15f, yaw, 0f);
        transform.position = target.position + Vector3.up * height - rot * Vector3.forward * distance;
        transform.rotation = rot;
    }

    /// <summary>Turns the camera to look the way the player faces.</summary>
    public void Look_camera_forward()
    {
        if (target) yaw = target.eulerAngles.y;
    }
}
