// Stand-in for the car controller's dashboard inputs (RCCDashboardInputs).
using UnityEngine;

public class RCCDashboardInputs : MonoBehaviour
{
}
