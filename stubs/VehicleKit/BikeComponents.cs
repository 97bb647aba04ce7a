// Stand-in for the vehicle kit's bike parts holder (BikeComponents): marks a bike.
using UnityEngine;

public class BikeComponents : MonoBehaviour
{
}
