using UnityEngine;

/// <summary>
/// A pointer arrow: each frame it hovers Height_offset above Pos_target and points down at it.
/// With no target it stays where it is.
/// </summary>
public class Look_at : MonoBehaviour
{
    public GameObject Pos_target;
    public float Height_offset;

    void LateUpdate()
    {
        if (Pos_target)
        {
            transform.position = Pos_target.transform.position + Vector3.up * Height_offset;
            transform.LookAt(Pos_target.transform.position);
        }
    }
}
