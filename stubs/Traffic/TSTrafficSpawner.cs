// Stand-in for the traffic system's spawner (TSTrafficSpawner): keeps the number of traffic
// cars the options ask for.
using UnityEngine;

public class TSTrafficSpawner : MonoBehaviour
{
    public int amount = 10;
    public int Amount { get { return amount; } set { amount = value; } }
}
