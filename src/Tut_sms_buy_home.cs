using UnityEngine;
using System.Collections;

/// <summary>
/// Sends the "buy a home" SMS and advances the story when it has been read. If the player already
/// owns a home ("b_home" is not 0), it skips straight to the next mission.
/// </summary>
public class Tut_sms_buy_home : MonoBehaviour
{
    UI_element scr_UI_element; // UI_element script
    Map_manager scr_Map_manager; // Map_manager script

    /// <summary>
    /// 0 means waiting for a coroutine, 1 means ready to send the SMS, and 2 means waiting for it
    /// to be read.
    /// </summary>
    int state; // Waiting status

    /// <summary>
    /// If SMS 3 was already sent but not read, state 2 continues waiting for it to be read, so the
    /// mission resumes after a reload.
    /// </summary>
    void Start()
    {
        // Check home
        if (PlayerPrefs.GetInt("b_home") == 0)
        {
            // UI_element get component
            scr_UI_element = Camera.main.GetComponent<UI_element>();

            // Map_manager get component
            scr_Map_manager = Camera.main.GetComponent<GameUI>().scr_Map_manager;

            // Check SMS (idex:3) Mali
            if (App_SMS.Check_sms_status(3) == 0)
            {
                // Wait 30 sec
                StartCoroutine(pause());
            }
            // If sms already seen
            else
            {
                // State: 2
                state = 2;
            }
        }
        // If player bought house
        else
        {
            // Destroy this mission
            // Save status mission
            PlayerPrefs.SetInt("Story_mission", PlayerPrefs.GetInt("Story_mission") + 1);
            // Load new mission
            Camera.main.SendMessage("Load_Mission");
            // Story_mission is increased by one before the object is destroyed. That increase
            // happens in all three exit paths in this class.
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// State 1 is only entered after 30 real seconds. The SMS is sent only when isMission is false
    /// and the licence reward panel is closed.
    /// </summary>
    void Update()
    {
        // Check sms time
        if (state == 1)
        {
            // If player not sleeping
            if (!scr_UI_element.isMission)
            {
                // If player saw remuneration for driving license
                if (!scr_UI_element.driving_licence_sources.anim_driving_licence_cong.transform.parent.parent.gameObject.activeSelf)
                {
                    // Pause 3 sec
                    StartCoroutine(pause_sms());
                    // State:0
                    state = 0;
                }
            }
        }

        // Check if player read sms
        if (state == 2)
        {
            // If message read
            if (App_SMS.Check_sms_status(3) == 2)
            {
                // Destroy this mission
                // Save status mission
                PlayerPrefs.SetInt("Story_mission", PlayerPrefs.GetInt("Story_mission") + 1);
                // Load new mission
                Camera.main.SendMessage("Load_Mission");

                // Close beach
                scr_Map_manager.Place_in_border(2);
                // Places 2 and 3 are bordered only when the SMS is read. They are not bordered on
                // the paths where the player already owns a home.
                scr_Map_manager.Place_in_border(3);

                // Destroy this
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Uses real time, so it is not affected by the game's time scale.
    /// </summary>
    IEnumerator pause() // Pause 30 real sec
    {
        // Wait
        yield return new WaitForSecondsRealtime(30);

        // State: 1
        state = 1;
    }

    /// <summary>
    /// Checks for a home again, because the player may have bought one during the 30 s and 3 s
    /// waits.
    /// </summary>
    IEnumerator pause_sms() // Pause 3 real sec
    {
        // Wait
        yield return new WaitForSecondsRealtime(3);


        // Check home
        if (PlayerPrefs.GetInt("b_home") == 0)
        {
            // Active SMS UI (Mali)
            App_SMS.Active_SMS(3);
            // State: 2
            state = 2;
        }
        // If player bought house
        else
        {
            // Destroy this mission
            // Save status mission
            PlayerPrefs.SetInt("Story_mission", PlayerPrefs.GetInt("Story_mission") + 1);
            // Load new mission
            Camera.main.SendMessage("Load_Mission");
            // This exit advances the mission without sending the SMS and without bordering any
            // places.
            Destroy(gameObject);
        }
    }
}
