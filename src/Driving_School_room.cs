/*
 * Runs the driving school room. On load it reads each licence's saved state from PlayerPrefs to
 * fill the licence list, then randomly poses and shows the room's workers and visitors. A
 * "lecences" message moves the panel onto the main canvas, parks the camera at camera_place and
 * hides the controls. Change_licence records the chosen row and moves the buy button onto it.
 * Button_event then pays, starts the exam and closes the panel, calling itself in the order 1, 2,
 * 3. temp_id_licence carries the choice from selection to purchase, and "CurDrivingExam" in
 * PlayerPrefs holds the licence under exam, reset to -1 at load.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement; //для управления сценами игры.  1
using SmartLocalization;

public class Driving_School_room : MonoBehaviour
{
    /// <summary>
    /// UI_element component on the main camera, fetched in Start. It is used for money checks, the
    /// warp animation and the render mask, and its transform is moved to act as the camera.
    /// </summary>
    UI_element scr_UI_element;

    public Transform ui_panel_driving_school_room;
    Transform player;
    public Driving_school_licence[] licences;
    public Text text_id_licence, text_cost_licence, text_question;
    public Image icon_licence;
    public Button button_no, button_yes, button_exam;

    /// <summary>
    /// Index into licences of the row last picked by Change_licence. Button_event reads it, so a
    /// row must be selected before the buy button is pressed.
    /// </summary>
    int temp_id_licence;
    /// <summary>
    /// Set once an exam starts, which stops Update from re-showing pointer 0.
    /// </summary>
    bool isExam;
    public Animator anim_male;
    public Animator anim_button_buy;
    public Transform pos_male;
    public Transform head_trigger;

    public Warp_Room scr_Warp_Room;
    public GameObject[] pointers;
    public Animator[] anim_workers, anim_visitors;
    public Transform[] visitor_random_points;
    public Transform camera_place;
    public Text text_buy_button;
    public Image icon_buy_button;
    public Sprite[] sprites_icon_buy_button;
    public Localization_manager localization_manager;

    // Start is called before the first frame update
    void Start()
    {
        // Must run before translates is read below.
        localization_manager.Initialization();

        // Clears any exam recorded from a previous session.
        PlayerPrefs.SetInt("CurDrivingExam", -1);
        player = scr_Warp_Room.player.transform;
        scr_UI_element = Camera.main.GetComponent<UI_element>();
        for(int i=0; i < licences.Length; i++)
        {
            // A saved value of 3 hides the licence's row entirely. A value of 1 marks it as paid:
            // the row shows translates[4] instead of a price and isAdmittance is set. Any other
            // value shows the price, e.g. cost 500 gives "500$".
            if (PlayerPrefs.GetInt("DrLicence" + i) == 3)
            {
                licences[i].text_id_licence.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                licences[i].text_id_licence.text = licences[i].id_licence;
                if(PlayerPrefs.GetInt("DrLicence" + i) == 1)
                {
                    licences[i].text_cost.text = localization_manager.translates[4].name;
                    licences[i].isAdmittance = true;
                }
                else
                {
                    licences[i].text_cost.text = licences[i].cost + "$";
                }

                licences[i].icon_licence.sprite = licences[i].sprite_licence;

                // Requirements are shown only when need_lvl is positive. id_element_licence_need
                // is an index into this same array, used to show the prerequisite's id and icon.
                if (licences[i].need_lvl > 0)
                {
                    licences[i].text_need_lvl.text = "LVL" + licences[i].need_lvl;
                    licences[i].text_need_id_licence.text = licences[licences[i].id_element_licence_need].id_licence;
                    licences[i].icon_need_licence.sprite = licences[ licences[i].id_element_licence_need ].sprite_licence;
                }
            }
        }
        pointers[1].GetComponent<Warp_Room>().intermediate_Warp_Room = scr_Warp_Room.Point2;
        // Random.Range(0, 2) with ints returns 0 or 1, so each ternary is a coin flip between two
        // idle animations, sent through SendMessage to the character's Take_message.
        anim_workers[0].SendMessage("Take_message", Random.Range(0, 2) != 1 ? "OfficeSittingReadingLeanBackIdle" : "OfficeSittingHandRestFingerTap2");
        // Visitors 1 and 2 are each shown with a 50% chance. Visitor 0 keeps its scene state and
        // is only posed if it is active.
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
        // On a coin flip, either visitors 3 and 4 appear at a random point (3's parent is moved),
        // talking and holding coffee, with 6 hidden; or the pair is hidden and 6 is shown on the
        // phone.
        if (Random.Range(0, 2) == 1)
        {
            anim_visitors[3].gameObject.SetActive(true);
            anim_visitors[4].gameObject.SetActive(true);
            Transform visitor_point = visitor_random_points[Random.Range(0, visitor_random_points.Length)];
            anim_visitors[3].transform.parent.position = visitor_point.position;
            anim_visitors[3].transform.parent.rotation = visitor_point.rotation;
            anim_visitors[3].Play("Talk_cycle_0");
            anim_visitors[4].SendMessage("Take_message", "CoffeeIdle");

            anim_visitors[6].gameObject.SetActive(false);
        }
        else
        {
            anim_visitors[3].gameObject.SetActive(false);
            anim_visitors[4].gameObject.SetActive(false);

            anim_visitors[6].gameObject.SetActive(true);
            anim_visitors[6].SendMessage("Take_message", "PhoneIdle");
        }
        anim_visitors[5].gameObject.SetActive(Random.Range(0, 2) != 1 ? false : true);
    }

    // Update is called once per frame
    void Update()
    {
        // Once pointer 0 has been hidden, it comes back only after the player is at least 2 units
        // away, and never during an exam.
        if (!isExam && !pointers[0].activeSelf && Vector3.Distance(pointers[0].transform.position, player.position) >= 2f)
        {
            pointers[0].SetActive(true);
        }
    }

    /// <summary>
    /// With true, reparents the panel under the parent of the money text, puts it first among its
    /// siblings, and resets its scale and anchored position to the centre. With false, returns the
    /// panel under this object.
    /// </summary>
    public void Transform_UI(bool isTransform_To_Canvas)
    {
        if (isTransform_To_Canvas)
        {
            ui_panel_driving_school_room.SetParent(scr_UI_element.text_player_money.transform.parent);
            ui_panel_driving_school_room.transform.SetSiblingIndex(0);
            ui_panel_driving_school_room.localScale = new Vector3(1f, 1f, 1f);
            ui_panel_driving_school_room.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        }
        else
        {
            ui_panel_driving_school_room.transform.SetParent(transform);
        }
    }

    /// <summary>
    /// Reparents the buy button to the selected row and moves it to the cost text's height, keeping
    /// its own x. The first selection just enables the button; later ones replay buy_button_anim.
    /// An admitted licence labels the button translates[4] with sprite 1, otherwise translates[5]
    /// with sprite 0.
    /// </summary>
    public void Change_licence(int id_licence)
    {
        temp_id_licence = id_licence;
        anim_button_buy.transform.SetParent(licences[id_licence].text_cost.transform.parent);
        anim_button_buy.transform.position = new Vector3(anim_button_buy.transform.position.x, licences[id_licence].text_cost.transform.position.y, licences[id_licence].text_cost.transform.position.z);
        if (!anim_button_buy.gameObject.activeSelf)
        {
            anim_button_buy.gameObject.SetActive(true);
        }
        else
        {
            anim_button_buy.Play("buy_button_anim");
        }

        if (licences[id_licence].isAdmittance)
        {
            text_buy_button.text = localization_manager.translates[4].name;
            icon_buy_button.sprite = sprites_icon_buy_button[1];
        }
        else
        {
            text_buy_button.text = localization_manager.translates[5].name;
            icon_buy_button.sprite = sprites_icon_buy_button[0];
        }
    }

    /// <summary>
    /// 1 buys the licence, or goes straight to the exam if the saved value is already 1. 2 starts
    /// the exam, then 3 closes the panel.
    /// </summary>
    public void Button_event(int id_button)
    {
        if (id_button == 1)
        {
            if (PlayerPrefs.GetInt("DrLicence" + temp_id_licence) == 1)
            {
                Button_event(2);
            }
            else
            {
                // Example: with 800 money and cost 500, the player keeps 300, the licence is saved
                // as 1 and the exam begins. With less money, only the not-enough message is shown
                // and nothing is saved.
                if (PlayerPrefs.GetInt("player_money") >= licences[temp_id_licence].cost)
                {
                    PlayerPrefs.SetInt("player_money", PlayerPrefs.GetInt("player_money") - licences[temp_id_licence].cost);
                    PlayerPrefs.SetInt("DrLicence" + temp_id_licence, 1);
                    licences[temp_id_licence].isAdmittance = true;

                    text_cost_licence.gameObject.SetActive(false);
                    button_no.gameObject.SetActive(false);
                    button_yes.gameObject.SetActive(false);
                    Button_event(2);
                }
                else
                {
                    scr_UI_element.Not_enough_player_money();
                }
            }
        }
        if (id_button == 2)
        {
            // Starts the exam. It shows pointers 1 and 2, disables the Warp_Room object, places
            // anim_male at pos_male and sets it moving, hides the head trigger, passes this
            // GameObject to the male through Take_message_trigger, and turns the player to the
            // same heading.
            isExam = true;
            scr_UI_element.anim_image_warp.Play("Locate_Disable");
            pointers[1].SetActive(true);
            pointers[2].SetActive(true);
            scr_Warp_Room.gameObject.SetActive(false);
            anim_male.transform.position = pos_male.position;
            anim_male.transform.rotation = pos_male.rotation;
            anim_male.transform.GetComponent<Simple_Movement_AI>().isMove = true;
            head_trigger.gameObject.SetActive(false);
            anim_male.transform.SendMessage("Take_message_trigger", this.gameObject);
            player.rotation = pos_male.rotation;
            text_question.transform.parent.gameObject.SetActive(false);
            Camera.main.SendMessage("Look_camera_forward");
            // Records the licence under exam before closing the panel through case 3.
            PlayerPrefs.SetInt("CurDrivingExam", temp_id_licence);
            Button_event(3);
        }
        // Undoes what "lecences" set up: hides the panel, restores the controls and the
        // PlayerCamera, hides the buy button, returns the panel and resets the render mask to 0.
        if (id_button == 3)
        {
            ui_panel_driving_school_room.gameObject.SetActive(false);
            Camera.main.GetComponent<GameUI>().isHide_Controls = false;
            scr_UI_element.GetComponent<PlayerCamera>().enabled = true;

            anim_button_buy.gameObject.SetActive(false);
            Transform_UI(false);
            scr_UI_element.Camera_render_mask(0);
        }
    }

    /// <summary>
    /// Handles string messages. "exam" plays the warp animation, "exam_on" does nothing, and
    /// "lecences" opens the licence panel.
    /// </summary>
    void Take_Message(string id_name)
    {
        if(id_name == "exam")
        {
            scr_UI_element.anim_image_warp.Play("Locate_Disable");
        }
        if (id_name == "exam_on")
        {

        }
        if (id_name == "lecences")
        {
            Transform_UI(true);
            ui_panel_driving_school_room.gameObject.SetActive(true);
            Camera.main.GetComponent<GameUI>().isHide_Controls = true;
            scr_UI_element.GetComponent<PlayerCamera>().enabled = false;
            scr_UI_element.transform.position = camera_place.position;
            scr_UI_element.transform.rotation = camera_place.rotation;
            player.GetComponent<ThirdPersonUserControl>().Restore_fatigue_value(0f);
            scr_UI_element.Camera_render_mask(1);
        }
    }

    /// <summary>
    /// Serializable so each licence is set up in the Inspector with its row widgets, requirement
    /// and price. isAdmittance mirrors a saved value of 1 at runtime.
    /// </summary>
    [System.Serializable]
    public class Driving_school_licence
    {
        public string name;
        public bool isAdmittance;
        public string id_licence;
        public Text text_id_licence;
        public Sprite sprite_licence;
        public Image icon_licence;
        public GameObject exam_vechile;
        public int subline_id;

        [Header("---Requirements---")]
        [Tooltip("индекс елемента этого массива")]
        public int id_element_licence_need;
        /// <summary>
        /// The required level is shown only when this is above 0.
        /// </summary>
        public int need_lvl;

        public Text text_need_id_licence, text_need_lvl;
        public Image icon_need_licence;

        [Header("---Cost---")]
        public int cost;
        public Text text_cost;
    }
}
