/*
 * Draws the cell grid in the Scene view. Children of the first and second child are read in
 * consecutive pairs, and each pair becomes one line in gizmo_color.
 */
using UnityEngine;

public class Gizmo_map_cells : MonoBehaviour
{
    public Color gizmo_color =Color.blue;
    private void OnDrawGizmos()
    {
        // Step 2 pairs child i with child i+1. Generate_grid adds each start point directly before
        // its end point.
        for (int i=0; i<transform.GetChild(0).childCount;i+=2)
        {
            Gizmos.color = gizmo_color;
            Gizmos.DrawLine(transform.GetChild(0).GetChild(i).position, transform.GetChild(0).GetChild(i + 1).position);
        }
        for (int i = 0; i < transform.GetChild(1).childCount; i += 2)
        {
            Gizmos.color = gizmo_color;
            Gizmos.DrawLine(transform.GetChild(1).GetChild(i).position, transform.GetChild(1).GetChild(i + 1).position);
        }
    }
}
