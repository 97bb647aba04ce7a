// Stand-in for the standard assets' grayscale image effect (GrayscaleEffect): nothing is
// rendered here, so it is only on or off.
using UnityEngine;

public class GrayscaleEffect : MonoBehaviour
{
}
