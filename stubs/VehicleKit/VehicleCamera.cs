// Stand-in for the vehicle kit's driving camera (VehicleCamera): follows the vehicle it is
// given as target, from behind and above.
using UnityEngine;

public class VehicleCamera : MonoBehaviour
{
    public Transform target;
    public float distance = 7f, height = 3f;

    void LateUpdate()
    {
        if (!target) return;
        var rot = Quaternion.Euler(15f, target.eulerAngles.y, 0f);
        transform.position = target.position + Vector3.up * height - rot * Vector3.forward * distance;
        transform.rotation = rot;
    }
}
