// Stand-in for the car controller's skidmarks (RCCSkidmarks); nothing is drawn here.
using UnityEngine;

public class RCCSkidmarks : MonoBehaviour
{
}
