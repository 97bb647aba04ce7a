using UnityEngine;

/// <summary>
/// The trigger before a lock (a locked door, an alarm's panel). The player walking in opens the
/// lock mini-game (prefab_breaking_lock, a Breaking_lock); load_object holds while it runs. A
/// picked lock switches this object off. Closed before the lock opened, the game leaves the lock
/// as it was, for another try; on a tutorial's lock (isTuttorial) it marks isTuttorial_fail and
/// switches this object off too, so the tutorial sees the attempt end and sets it on again.
/// </summary>
public class Ray_trigger_breaking_lock : MonoBehaviour
{
    public GameObject prefab_breaking_lock;
    public bool isTuttorial;
    [HideInInspector]
    public bool load_object;
    [HideInInspector]
    public bool isTuttorial_fail;
    Breaking_lock temp_breaking_lock;

    void OnTriggerEnter(Collider other)
    {
        if (!load_object && other.gameObject.tag == "Player")
        {
            temp_breaking_lock = Instantiate(prefab_breaking_lock, transform.position, transform.rotation).GetComponent<Breaking_lock>();
            load_object = true;
        }
    }

    void Update()
    {
        if (!load_object)
        {
            return;
        }
        // The mini-game destroys itself: at once when closed, 2 s after the last pin when the
        // lock opens (isFinish is set at the last pin).
        if (!temp_breaking_lock)
        {
            load_object = false;
            if (isTuttorial)
            {
                isTuttorial_fail = true;
                gameObject.SetActive(false);
            }
        }
        else if (temp_breaking_lock.isFinish)
        {
            load_object = false;
            gameObject.SetActive(false);
        }
    }
}
