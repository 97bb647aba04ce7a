// Stand-in for the look-at helper (LookAtTargetController) that turns the objective arrow
// toward its Target each frame, and idles while Target is null.
using UnityEngine;

public class LookAtTargetController : MonoBehaviour
{
    public Transform Target;

    void Update()
    {
        if (Target) transform.LookAt(Target.position);
    }
}
