// Stand-in for the traffic system's navigation (TSNavigation), which the traffic cars carry
// beside their AI; the game only switches it on and off with the AI.
using UnityEngine;

public class TSNavigation : MonoBehaviour
{
}
