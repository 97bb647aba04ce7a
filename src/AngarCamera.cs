/*
 * Orbits a camera around a showroom platform using touch input. A horizontal drag spins the
 * platform itself about its vertical axis. A vertical drag changes the camera's pitch, which is
 * clamped and then eased back to the pitch the camera started with. When a drag ends, the
 * horizontal delta decays toward zero so the spin coasts to a stop, and a steady 10 degrees per
 * second is subtracted from the spin angle on top of it. The mouse scroll wheel zooms between
 * distanceMin and distanceMax.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AngarCamera : MonoBehaviour
{
    public GameObject platform;
    private float y_const;
    public float distance = 5.0f;
    public float xSpeed = 10.0f;
    public float ySpeed = 10.0f;
    public float yMinLimit = 15f;
    public float yMaxLimit = 45f;
    public float distanceMin = 8f;
    public float distanceMax = 15f;
    float x = 0.0f;
    float y = 0.0f;
    Vector2 touchDeltaPosition;
    protected bool IsInRotationMode;

    // Use this for initialization
    void Start()
    {
        Vector3 angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;
        // The starting pitch becomes the rest angle that the vertical tilt springs back to.
        y_const = y;
    }

    void Update()
    {
        bool moved = false;
        if (0 < Input.touchCount)
        {
            var touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Moved)
            {
                touchDeltaPosition = Input.GetTouch(0).deltaPosition;
                moved = true;
            }

        }
        // With no drag this frame, the last horizontal delta loses 5 units per second until it
        // reaches zero; for example, 3 fades out in 0.6 s. The vertical delta is dropped at once.
        if (!moved) {
            if (touchDeltaPosition.x > 0)
            {

                touchDeltaPosition.x = Mathf.Max(touchDeltaPosition.x - Time.deltaTime * 5.0f, 0);
            }
            if (touchDeltaPosition.x < 0)
            {

                touchDeltaPosition.x = Mathf.Min(touchDeltaPosition.x + Time.deltaTime * 5.0f, 0);
            }
            touchDeltaPosition.y = 0;
        }
        if (touchDeltaPosition.x > 6)
        {
            touchDeltaPosition.x = 6;
        }
        if (touchDeltaPosition.x < -6)
        {
            touchDeltaPosition.x = -6;
        }
        if (platform != null)
        {
            // Example: a delta of 6 (the cap) with xSpeed 10 at distance 8 adds 9.6 degrees in one
            // frame, so the spin rate grows with zoom distance.
            x += touchDeltaPosition.x * xSpeed * distance * 0.02f - Time.deltaTime * 10.0f;
            y -= touchDeltaPosition.y * ySpeed * 0.02f;
        }
        y = ClampAngle(y, yMinLimit, yMaxLimit);

        Quaternion rotation = Quaternion.Euler(0, -x, 0);
        Quaternion rotationY = Quaternion.Euler(y, 0, 0);

        // distance starts at 5 but distanceMin is 8, so the first frame already snaps it to 8.
        distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel") * 5, distanceMin, distanceMax);

        Vector3 negDistance = new Vector3(0.0f, 0.4f, -distance);
        Vector3 position = rotationY * negDistance + platform.transform.position;

        transform.rotation = rotationY;
        transform.position = position;
        platform.transform.rotation = rotation;
        if (y != y_const)
        {
            // This runs after the transform has been placed, so the eased pitch only shows on the
            // next frame.
            y = Mathf.Lerp(y, y_const, Time.deltaTime * 2);
        }
    }

    /// <summary>
    /// Wraps the angle by at most one 360 step, then clamps it; for example, -370 becomes -10 and
    /// then 15 with the default limits.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360f)
            angle += 360f;
        if (angle > 360f)
            angle -= 360f;
        return Mathf.Clamp(angle, min, max);
    }
}
