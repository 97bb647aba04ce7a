// Stand-in for the vehicle kit's bike parts holder (BikeComponents): the triggers where the
// player gets on.
using UnityEngine;

public class BikeComponents : MonoBehaviour
{
    public Transform get_in_trigger;
    public Transform handleTrigger;
}
