/*
 * Randomly fills a hotel lobby with visitor characters once at scene start; it has no per-frame
 * behaviour.
 */
using UnityEngine;

public class Hotel : MonoBehaviour
{
    public Animator[] anim_visitors;
    public Transform[] visitor_random_points;
    UI_element scr_UI_element;

    void Start()
    {
        scr_UI_element = Camera.main.GetComponent<UI_element>();
        // Only between 6.5 and 21 in world hours can visitors 0 to 2 appear seated with a random
        // idle animation. Outside that window all three are hidden.
        if (UI_element.time_world_h > 6.5f && UI_element.time_world_h < 21) // выспались
        {
            anim_visitors[1].gameObject.SetActive(Random.Range(0, 2) != 1 ? false : true);
            anim_visitors[2].gameObject.SetActive(Random.Range(0, 2) != 1 ? false : true);
            if (anim_visitors[0].gameObject.activeSelf)
            {
                anim_visitors[0].SendMessage("Take_message", Random.Range(0, 2) != 1 ? "OfficeSittingReadingLeanBackIdle" : "BenchSittingIdle");
            }
            if (anim_visitors[1].gameObject.activeSelf)
            {
                anim_visitors[1].SendMessage("Take_message", Random.Range(0, 2) != 1 ? "OfficeSittingReadingLeanBackIdle" : "BenchSittingIdle");
            }
            if (anim_visitors[2].gameObject.activeSelf)
            {
                anim_visitors[2].SendMessage("Take_message", Random.Range(0, 2) != 1 ? "OfficeSittingReadingLeanBackIdle" : "BenchSittingIdle");
            }
        }
        else
        {
            anim_visitors[0].gameObject.SetActive(false);
            anim_visitors[1].gameObject.SetActive(false);
            anim_visitors[2].gameObject.SetActive(false);
        }
        // A coin flip chooses between visitors 3 and 4 talking with coffee at a random point (3's
        // parent is moved), or visitor 5 on the phone. Visitor 5 is only ever activated here,
        // never hidden.
        if (Random.Range(0, 2) == 1)
        {
            anim_visitors[3].gameObject.SetActive(true);
            anim_visitors[4].gameObject.SetActive(true);
            Transform visitor_point = visitor_random_points[Random.Range(0, visitor_random_points.Length)];
            anim_visitors[3].transform.parent.position = visitor_point.position;
            anim_visitors[3].transform.parent.rotation = visitor_point.rotation;
            anim_visitors[3].Play("Talk_cycle_0");
            anim_visitors[4].SendMessage("Take_message", "CoffeeIdle");
        }
        else
        {
            anim_visitors[5].gameObject.SetActive(true);
            anim_visitors[5].SendMessage("Take_message", "PhoneIdle");
        }
    }

    void Update()
    {
        
    }
}
