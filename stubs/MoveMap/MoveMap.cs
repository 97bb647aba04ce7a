// Stand-in for the drag-to-pan helper of the big map (MoveMap): while it is enabled, a drag on
// the screen moves the map plane it sits on.
using UnityEngine;

public class MoveMap : MonoBehaviour
{
    public float speed = 0.1f;
    Vector3 lastTouch;
    bool isDragging;

    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            if (isDragging)
            {
                var delta = Input.mousePosition - lastTouch;
                transform.position += new Vector3(delta.x, 0f, delta.y) * speed;
            }
            lastTouch = Input.mousePosition;
            isDragging = true;
        }
        else isDragging = false;
    }
}
