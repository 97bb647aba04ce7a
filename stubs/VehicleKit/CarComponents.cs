// Stand-in for the vehicle kit's car parts holder (CarComponents): marks a car.
using UnityEngine;

public class CarComponents : MonoBehaviour
{
}
