using UnityEngine;

/// <summary>
/// The start of a session on the main camera: the player is put at a start point (id_start, -1
/// picks one at random; the car and scooter points share the index), and Start_anim lowers the
/// camera from high above onto the player, as after closing the big map.
/// </summary>
public class gta_start : MonoBehaviour
{
    public int id_start = -1;
    public Transform[] start_points;
    public Transform[] start_points_car;
    public Transform[] start_points_scooter;
    public float height_anim = 60f;
    public float time_anim = 1.5f;
    private float timer_anim;

    void Start()
    {
        if (id_start == -1 && start_points.Length > 0)
        {
            id_start = Random.Range(0, start_points.Length);
        }
        Transform player = GetComponent<PlayerCamera>().target;
        if (id_start >= 0 && id_start < start_points.Length && player)
        {
            player.position = start_points[id_start].position;
            player.rotation = start_points[id_start].rotation;
        }
        Start_anim();
    }

    public void Start_anim()
    {
        timer_anim = time_anim;
    }

    void LateUpdate()
    {
        // The following camera sets its place each frame; the height is added on top of it.
        if (timer_anim > 0f && Time.deltaTime > 0f)
        {
            timer_anim -= Time.deltaTime;
            if (GetComponent<PlayerCamera>().enabled || GetComponent<VehicleCamera>().enabled)
                transform.position += Vector3.up * height_anim * Mathf.Clamp01(timer_anim / time_anim);
        }
    }
}
