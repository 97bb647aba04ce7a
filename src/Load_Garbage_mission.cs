/*
 * A trigger volume that starts a garbage mission when a collider carrying one of the configured
 * tags enters it. OnTriggerEnter skips colliders whose parent is tagged Vehicle unless isEnter_Car
 * is set, and Compare_ then checks the tag. At Garbagerlvl 0 the work demands are checked first,
 * and a failing check shows a message that is hidden after eight seconds. Load_mission spawns the
 * named prefab from Resources, hands it this object through Take_Loader and deactivates the
 * loader.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Load_Garbage_mission : MonoBehaviour
{
    public string[] reaction_tags;
    public string name_mission_prefab;
    [Space(15)]
    public bool isEnter_Car;
    public GameObject[] take_gameObject;
    GameObject temp_mission;
    public Mission_Message message_manager;
    Coroutine coroutine_disable_message;

    void OnTriggerEnter(Collider other)
    {
        // Each entry of reaction_tags is tested against the same collider in turn.
        for (int i = 0; i < reaction_tags.Length; i++)
        {
            if (!isEnter_Car)
            {
                // A collider with no parent counts as not being in a vehicle and passes this
                // filter when isEnter_Car is false.
                if (!other.transform.parent)
                {
                    Compare_(i, other);
                }
                else if (other.transform.parent.tag != "Vehicle")
                {
                    Compare_(i, other);
                }

            }
            else
            {
                Compare_(i, other);
            }
        }
    }

    public void Compare_(int i, Collider other)
    {
        // Concatenating with an empty string turns a null entry into an empty string before the
        // comparison.
        if (other.gameObject.tag == "" + reaction_tags[i])
        {
            var temp_Objectives_manager = Camera.main.GetComponent<GameUI>().scr_Objectives_manager;
            // Work demands are checked only at level 0; any other level goes straight to the
            // energy and hunger check.
            if (PlayerPrefs.GetInt("Garbagerlvl") == 0)
            {
                if (!Camera.main.GetComponent<GameUI>().Check_work_demands(1))
                {
                    // The non-short-circuiting & makes both Remove_energy and Remove_hungry run
                    // even if the first returns false; the mission loads only when both return
                    // true.
                    if (temp_Objectives_manager.Remove_energy(0) & temp_Objectives_manager.Remove_hungry(0))
                    {
                        Load_mission(i);
                    }
                }
                else
                {
                    // Text id -1 is used when Check_work_demands reports true, and the hide timer
                    // is restarted so only one timer is pending.
                    message_manager.cur_id_text = -1;
                    message_manager.SendMessage_text(false, this);

                    if (coroutine_disable_message != null)
                    {
                        StopCoroutine(coroutine_disable_message);
                    }
                    coroutine_disable_message = StartCoroutine(disable_message());
                }
            }
            else if (temp_Objectives_manager.Remove_energy(0) & temp_Objectives_manager.Remove_hungry(0))
            {
                Load_mission(i);
            }
        }

    }


    IEnumerator disable_message()
    {
        yield return new WaitForSeconds(8);
        // Clearing the handle after hiding lets the next message start a fresh timer.
        Camera.main.GetComponent<UI_element>().text_message.transform.parent.GetComponent<Animator>().Play("Message_Disable");
        coroutine_disable_message = null;
    }

    public void Load_mission(int id_mission)
    {
        temp_mission = Instantiate(Resources.Load("Prefabs/Missions/" + name_mission_prefab), Vector3.zero, Quaternion.identity) as GameObject;
        temp_mission.SendMessage("Take_Loader", gameObject);
        // Deactivating the loader stops further triggers, while the spawned mission keeps the
        // reference passed through Take_Loader.
        gameObject.SetActive(false);
    }
}
