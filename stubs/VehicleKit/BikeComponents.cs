// Stand-in for the vehicle kit's bike parts holder (BikeComponents): the triggers where the
// player gets on, from the left (handleTrigger) and from the right (handleTriggerRight).
using UnityEngine;

public class BikeComponents : MonoBehaviour
{
    public Transform get_in_trigger;
    public Transform handleTrigger;
    public Transform handleTriggerRight;
}
