using UnityEngine;

/// <summary>
/// The pizzeria room: where the pizza waits, and the pointers the missions switch on and off.
/// </summary>
public class Pizzeria : MonoBehaviour
{
    public Transform pizza_point;
    public GameObject[] pointers;
}
