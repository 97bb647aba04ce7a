using UnityEngine;
using System.Collections;

/// <summary>
/// Tutorial that points at the minimap goals and the mood bar. Steps go 0, 1, 2, 3, 4, 5, and step
/// 5 calls Finish.
/// </summary>
public class Tut_Aims : MonoBehaviour
{
    UI_element scr_UI_element; // UI_element script
    Objectives_manager scr_Objectives_manager; // Objectives_manager script
    GameUI scr_GameUI; // GameUI script

    int cur_step; // Current step mission

    public Transform tutorial_hand; // UI Hand on canvas
    public Transform tutorial_circle; // UI Circle on canvas
    public Mission_Message message_manager; // Message manager OBJ
    /// <summary>
    /// Compared with Time.realtimeSinceStartup in Update, so pausing or scaling game time does not
    /// affect it. The starting value of 3 is replaced in step 3.
    /// </summary>
    float timer_message; // Timer for Message
    // Use this for initialization
    void Start()
    {
        // GameUI get component
        scr_GameUI = Camera.main.GetComponent<GameUI>();
        // UI_element get component
        scr_UI_element = Camera.main.GetComponent<UI_element>();
        // Objectives_manager get component 
        scr_Objectives_manager = scr_GameUI.panels.miniMap.transform.GetComponentInChildren<Objectives_manager>();

        // Timer for hide message
        timer_message = 3;

        // Set Hand at miniMap
        tutorial_hand.SetParent(scr_GameUI.panels.miniMap.transform);
        // To get second place
        tutorial_hand.SetSiblingIndex(scr_GameUI.panels.miniMap.transform.childCount - 4);
        // Resize
        tutorial_hand.localScale = new Vector3(2, 2, 2);
        // Set postition
        tutorial_hand.transform.position = scr_GameUI.panels.miniMap.transform.position;

        // Set Circle at miniMap
        tutorial_circle.SetParent(scr_GameUI.panels.miniMap.transform);
        // To get second place
        tutorial_circle.SetSiblingIndex(scr_GameUI.panels.miniMap.transform.childCount - 4);
        // Resize
        tutorial_circle.localScale = new Vector3(1, 1, 1);
        // Set postition
        tutorial_circle.transform.position = scr_Objectives_manager.aim_sources[1].image_aims.transform.position;

        // Go to step:0
        Steps(0);
    }

    // Update is called once per frame
    void Update()
    {
        // At the beginning
        if (cur_step == 0)
        {
            // When player reward drive licence
            if (!scr_UI_element.driving_licence_sources.anim_driving_licence_cong.transform.parent.parent.gameObject.activeSelf)
            {
                // Go to step:1
                Steps(1);
            }
        }
        // If wait get miniMap
        if (cur_step == 2)
        {
            // If miniMap is showing
            if (scr_GameUI.panels.bigMap.activeSelf)
            {
                // Go to step:3
                Steps(3);
            }
        }

        // If wait broadcast message
        if (cur_step == 3)
        {
            // If enough timer for view new message
            if (timer_message < Time.realtimeSinceStartup)
            {
                // Go to step:4
                Steps(4);
            }
        }

        // If wait hide broadcast message
        if (cur_step == 4)
        {
            // If enough timer for view new message
            if (timer_message < Time.realtimeSinceStartup)
            {
                // Go to step:5
                Steps(5);
            }
        }
    }

    /// <summary>
    /// Steps 3 and 4 each show one message and then wait 7 real seconds. Step 5 hides the dialogue
    /// and finishes.
    /// </summary>
    void Steps(int id_step)
    {
        // Set step
        cur_step = id_step;

        // At step:0
        if (cur_step == 0)
        {
            // Hide miniMap button
            scr_GameUI.mapUI.button_show_map.enabled = false;

            // Stop hide Aims
            scr_Objectives_manager.isRemoving_needs = false;
        }

        // At step:1
        if (cur_step == 1)
        {
            // Start briefing
            StartCoroutine(briefing());
        }

        // At step:2
        if (cur_step == 2)
        {
            // Show miniMap button
            scr_GameUI.mapUI.button_show_map.enabled = true;
            // Active hand about it
            tutorial_hand.gameObject.SetActive(true);
        }

        // At step:3
        if (cur_step == 3)
        {
            // Hide hand about it
            tutorial_hand.gameObject.SetActive(false);
            // Send message
            message_manager.SendMessage_text(false, this, 0, true);
            // Timer for hide message
            timer_message = Time.realtimeSinceStartup + 7;
        }

        // At step:4
        if (cur_step == 4)
        {
            // Timer for hide message
            timer_message = Time.realtimeSinceStartup + 7;
            // Send message
            message_manager.SendMessage_text(false, this, 0, true);
        }

        // At step:5
        if (cur_step == 5)
        {
            // Hide dialog
            message_manager.Hide_Talking();

            // Finish
            Finish();
        }
    }

    /// <summary>
    /// Runs on scaled time through WaitForSeconds, so it adds up to about 0.5+2+1+4+1+6+6+6+6+4 =
    /// 36.5 s of game time. The map button stays off until it ends and step 2 starts.
    /// </summary>
    IEnumerator briefing() // Briefing for player
    {
        // Disable miniMap button
        scr_GameUI.mapUI.button_show_map.enabled = false;
        // Pause
        yield return new WaitForSeconds(0.5f);

        // Diable controls
        scr_GameUI.isHide_Controls = true;
        // Take aim - Mission 1
        scr_Objectives_manager.Take_aim(0, 1, 1);
        // Pause
        yield return new WaitForSeconds(2);

        // Play phase Tut 1
        message_manager.SendMessage_text(false, this, 0, true);
        // Disable button Skip at this briefing
        message_manager.button_skip.gameObject.SetActive(false);

        // Pause
        yield return new WaitForSeconds(1);

        // Enable UI, miniMap
        tutorial_circle.gameObject.SetActive(true);

        // Pause
        yield return new WaitForSeconds(4);

        // Disable UI, miniMap (Player saw enough)
        tutorial_circle.gameObject.SetActive(false);

        // Pause
        yield return new WaitForSeconds(1);

        // Play phase Tut 2
        message_manager.SendMessage_text(false, this, 0, true);
        // Enable Circle on canvas
        tutorial_circle.gameObject.SetActive(true);
        // Enable mood blue glow
        scr_Objectives_manager.needs.image_mood_glow.enabled = true;
        {
            // Fix blue glow a bit stronger that mood
            scr_Objectives_manager.needs.image_mood_glow.fillAmount = scr_Objectives_manager.needs.amount_mood + 0.01f;
            // Set animation for blue glow
            scr_Objectives_manager.needs.image_mood_glow.GetComponent<Animator>().Play("mood_glow");
            // Set glow source - resize for miniMap
            scr_Objectives_manager.needs.image_mood_glow.transform.localScale = new Vector3(2, 2, 2);
        }
        // Set glow position at Circle
        tutorial_circle.transform.position = scr_Objectives_manager.needs.image_mood_glow.transform.position;
        // Set animation for Circle
        tutorial_circle.GetComponent<Animator>().Play("tutorial_circle");

        // Pause
        yield return new WaitForSeconds(6);

        // Play phase Tut 3
        message_manager.SendMessage_text(false, this, 0, true);

        // Pause
        yield return new WaitForSeconds(6);

        // Play phase Tut 4
        message_manager.SendMessage_text(false, this, 0, true);
        // Disable mood blue glow
        scr_Objectives_manager.needs.image_mood_glow.enabled = false;
        {
            // Disable animation
            scr_Objectives_manager.needs.image_mood_glow.GetComponent<Animator>().Play("Null");
            // Return normal size
            scr_Objectives_manager.needs.image_mood_glow.transform.localScale = new Vector3(1, 1, 1);
        }

        // Pause
        yield return new WaitForSeconds(6);

        // Play phase Tut 5
        message_manager.SendMessage_text(false, this, 0, true);

        // Pause
        yield return new WaitForSeconds(6);

        // Play phase Tut 6
        message_manager.SendMessage_text(false, this, 0, true);

        // Pause
        yield return new WaitForSeconds(4);

        // Enable miniMap button
        scr_GameUI.mapUI.button_show_map.enabled = true;

        // Go to step:2
        Steps(2);
    }

    // Finish tutorial
    void Finish()
    {
        // Start removing aims
        scr_Objectives_manager.isRemoving_needs = true;
        // Show button Skip at this briefing
        message_manager.button_skip.gameObject.SetActive(true);
        // Return player controls
        scr_GameUI.isHide_Controls = false;

        // Save status mission
        PlayerPrefs.SetInt("Story_mission", PlayerPrefs.GetInt("Story_mission") + 1);

        // Load new mission
        scr_UI_element.SendMessage("Load_Mission");

        // Destroy UI, hand and circle
        Destroy(tutorial_hand.gameObject);
        Destroy(tutorial_circle.gameObject);
        // Destrou object
        Destroy(gameObject);
    }
}
