/*
 * Sells fuel to a car parked in a station bay. A trigger passes the arriving vehicle to
 * Take_Message: for a car, its four wheel colliders go to Parking_manager and monitoring starts.
 * Take_additional_Message records the bay and shows its parking place unless the vehicle is a
 * bike. Update polls Update_parking; when it returns false, the car is stopped, its engine is
 * toggled and the panel opens with prices from Calculate_costs. Driving more than 25 units away
 * cancels. Button_event charges money, stores the new fuel fraction in PlayerPrefs and closes the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gas_Station : MonoBehaviour
{
    /// <summary>
    /// Price per litre; all prices are rounded to whole money.
    /// </summary>
    public float cost_1_Lit;

    public Slider[] sliders;
    public Transform[] pointers;
    public GameObject[] parking_places;
    public Parking_manager scr_parking_manager;
    bool isParking;
    /// <summary>
    /// Index of the current bay in pointers and parking_places. It is set by
    /// Take_additional_Message, which must run before Update or Transform_UI(false) read it.
    /// </summary>
    int id_ponter;
    public Transform ui_panel;
    
    Transform vehicle;
    RCCCarControllerV2 car_controller;
    UI_element scr_UI_element;
    GameUI scr_GameUI;

    public Text[] text_cost, text_cost_mobile;
    public Text text_litrs, text_litrs_mobile, text_tank_full, text_tank_full_mobile;
    public GameObject panel_content, panel_content_mobile;
    public Localization_module[] localization_modules;

    /// <summary>
    /// Surcharge added to every non-zero price: 10 when the phone_calls panel is open, else 0.
    /// </summary>
    int add_cost;
    /// <summary>
    /// Three offers, in litres and price: index 0 fills the tank, 1 adds half the missing fuel, 2
    /// takes the slider amount.
    /// </summary>
    int[] add_fuel = new int[3], cost = new int[3];

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < localization_modules.Length; i++)
        {
            localization_modules[i].Initialization();
        }
        if (!scr_UI_element)
        {
            scr_UI_element = Camera.main.GetComponent<UI_element>();
        }
        if (!scr_GameUI)
        {
            scr_GameUI = Camera.main.GetComponent<GameUI>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isParking)
        {
            // When the parking manager reports the car is parked, the bay marker is hidden, car
            // control and on-screen controls are disabled, and the fuel panel opens.
            if (!scr_parking_manager.Update_parking())
            {
                isParking = false;
                parking_places[id_ponter].SetActive(false);

                car_controller.canControl = false;
                scr_GameUI.isHide_Controls = true;
                if (car_controller)
                {
                    car_controller.KillOrStartEngine();
                }
                Transform_UI(true);
            }
            // 625 is a squared distance, so parking is cancelled once the car is more than 25
            // units from the bay pointer.
            if ((pointers[id_ponter].position - vehicle.position).sqrMagnitude > 625f)
            {
                pointers[id_ponter].gameObject.SetActive(true);
                parking_places[id_ponter].SetActive(false);
                isParking = false;
                scr_parking_manager.Hide_parking_panel();
            }
        }
    }

    /// <summary>
    /// A bike only records the vehicle, so no parking monitoring starts for it.
    /// </summary>
    public void Take_Message(GameObject other)
    {
        Debug.Log("name = " + other.name);
        CarComponents car_components = other.GetComponent<CarComponents>();
        BikeComponents bike_components = other.GetComponent<BikeComponents>();

        if (car_components)
        {
            vehicle = car_components.transform;
            // Geting car's wheels. FL,FR, RL, RR. When these wheels entered trigger, parking scripts enables.
            Transform[] wheels = new Transform[4];
            car_controller = car_components.GetComponent<RCCCarControllerV2>();
            for(int i=0; i < wheels.Length; i++)
            {
                wheels[i] = car_controller.allWheelColliders[i].transform;
            }
            scr_parking_manager.SetRayPoints(wheels);
            // at the end, of which, start parking monitorong!
            isParking = true;
        }
        else if (bike_components)
        {
            vehicle = bike_components.transform;
        }
    }

    public void Take_additional_Message(int _id_pointer)
    {
        id_ponter = _id_pointer;
        // если это не мотоцикл
        if(!vehicle.GetComponent<BikeComponents>())
            parking_places[id_ponter].SetActive(true);
    }

    /// <summary>
    /// Opening recalculates the prices, so they match the fuel level at that moment. Closing hides
    /// and returns the panel, restores the controls and car control, and shows the bay pointer
    /// again.
    /// </summary>
    public void Transform_UI(bool isTransform_To_Canvas)
    {
        if (isTransform_To_Canvas)
        {
            ui_panel.SetParent(scr_UI_element.text_player_money.transform.parent);
            ui_panel.SetSiblingIndex(0);
            ui_panel.localScale = new Vector3(1f, 1f, 1f);
            ui_panel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

            ui_panel.gameObject.SetActive(true);
            Calculate_costs();
        }
        else
        {
            ui_panel.gameObject.SetActive(false);
            ui_panel.SetParent(transform);

            scr_GameUI.isHide_Controls = false;
            if (car_controller)
            {
                car_controller.canControl = true;
            }

            pointers[id_ponter].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// id_button == -1 (button exit UI)
    /// id_button >= 0 (add fuel to player car)
    /// </summary>
    /// <param name="id_button"></param>
    public void Button_event(int id_button)
    {
        // -1 closes the panel if it is open. Otherwise it restores the controls and opens the big
        // map.
        if (id_button == -1)
        {
            if (ui_panel.gameObject.activeSelf)
            {
                Transform_UI(false);
            }
            else
            {
                scr_GameUI.isHide_Controls = false;
                if (car_controller)
                {
                    car_controller.canControl = true;
                }
                scr_GameUI.Button_ShowBigMap();
            }
        }
        // действия на панели слота
        else if( id_button >= 0 && add_fuel[id_button] != 0)
        {
            // Offers of zero litres are ignored by the condition above, and id_button must be 0 to
            // 2.
            if(PlayerPrefs.GetInt("player_money") >= cost[id_button])
            {
                PlayerPrefs.SetInt("player_money", PlayerPrefs.GetInt("player_money") - cost[id_button]);

                // Fuel is stored as a 0–1 fraction of fuel_max_value. Example: with max 60, stored
                // 0.5 and 30 litres added, the result is 0.5 + 0.5 = 1. The total is capped at 1.
                float t_fuel = PlayerPrefs.GetFloat(scr_GameUI.scr_RCCDashboardInputs.fuel_data.fuel_pp_key) + Mathf.InverseLerp(0f, scr_GameUI.scr_RCCDashboardInputs.fuel_data.fuel_max_value, add_fuel[id_button]);
                PlayerPrefs.SetFloat(scr_GameUI.scr_RCCDashboardInputs.fuel_data.fuel_pp_key, t_fuel > 1f ? 1f : t_fuel);

                scr_UI_element.anim_image_warp.Play("Location_black_long");
                
                scr_GameUI.scr_RCCDashboardInputs.Set_fuel_data(null);
                Debug.Log("t_fuel = " + t_fuel + "   all_fuel = " + PlayerPrefs.GetFloat(scr_GameUI.scr_RCCDashboardInputs.fuel_data.fuel_pp_key));
                // Closes the panel through the -1 path.
                Button_event(-1);
            }
            else
            {
                scr_UI_element.Not_enough_player_money();
            }
        }
        
    }

    /// <summary>
    /// Slider litres are truncated to int and the price is rounded, with the surcharge added only
    /// if the price is non-zero. Example: 12 litres at 1.5 gives 18, plus 10 gives 28; 0 litres
    /// stays 0. Both sliders write add_fuel[2], so the last one updated sets the slider offer.
    /// </summary>
    public void Calculate_cost_slider(int id_slider)
    {
        add_fuel[2] = (int)sliders[id_slider].value;
        cost[2] = Mathf.RoundToInt(add_fuel[2] * cost_1_Lit);
        cost[2] = cost[2] != 0 ? cost[2] + add_cost : 0;

        if (id_slider == 0)
        {
            text_litrs.text = add_fuel[2] + string.Empty;
            text_cost[2].text = cost[2] + "$";
        }
        if (id_slider == 1)
        {
            text_litrs_mobile.text = add_fuel[2] + string.Empty;
            text_cost_mobile[2].text = cost[2] + "$";
        }
        
    }

    public void Calculate_costs()
    {
        // The surcharge is chosen here and read by every price below.
        if (scr_GameUI.panels.phone_calls.activeInHierarchy)
        {
            Transform_UI(false);

            add_cost = 10;
        }
        else
        {
            add_cost = 0;
        }

        // Missing litres are max minus the current fraction of max, rounded. Example: max 50 at
        // 0.3 is 35 litres for a full tank; half is 17.5, which RoundToInt turns into 18.
        add_fuel[0] = Mathf.RoundToInt(scr_GameUI.scr_RCCDashboardInputs.fuel_data.fuel_max_value - Mathf.Lerp(0f, scr_GameUI.scr_RCCDashboardInputs.fuel_data.fuel_max_value, RCCDashboardInputs.fuel_current ));
        cost[0] = Mathf.RoundToInt(add_fuel[0] * cost_1_Lit) + add_cost;

        add_fuel[1] = Mathf.RoundToInt((scr_GameUI.scr_RCCDashboardInputs.fuel_data.fuel_max_value - Mathf.Lerp(0f, scr_GameUI.scr_RCCDashboardInputs.fuel_data.fuel_max_value, RCCDashboardInputs.fuel_current )) *0.5f);
        cost[1] = Mathf.RoundToInt(add_fuel[1] * cost_1_Lit) + add_cost;

        text_cost[0].text = cost[0] + string.Empty;
        text_cost[1].text = cost[1] + string.Empty;
        //mobile version
        text_cost_mobile[0].text = cost[0] + string.Empty;
        text_cost_mobile[1].text = cost[1] + string.Empty;

        // Offer labels join localized names around the litre counts; text_target 0 and 1 take
        // different name pairs.
        localization_modules[3].text_target[0].text = localization_modules[3].name + " " + add_fuel[0] + " " + localization_modules[1].name;
        localization_modules[3].text_target[1].text = localization_modules[7].name + " " + add_fuel[0] + " " + localization_modules[8].name;
        localization_modules[4].text_target[0].text = localization_modules[4].name + " " + add_fuel[1] + " " + localization_modules[1].name;
        localization_modules[4].text_target[1].text = localization_modules[7].name + " " + add_fuel[1] + " " + localization_modules[8].name;

        for (int i=0; i < sliders.Length; i++)
        {
            // Each slider is reset to 1, its range is set to the missing litres, and its texts and
            // price are refreshed.
            sliders[i].value = 1;
            sliders[i].maxValue = scr_GameUI.scr_RCCDashboardInputs.fuel_data.fuel_max_value - Mathf.Lerp(0f, scr_GameUI.scr_RCCDashboardInputs.fuel_data.fuel_max_value, RCCDashboardInputs.fuel_current);
            Calculate_cost_slider(i);
        }

        // If the half offer, minus the surcharge, costs nothing, the tank counts as full: the
        // offers are hidden and the tank-full texts shown.
        if(cost[1]-add_cost == 0)
        {
            panel_content.SetActive(false);
            panel_content_mobile.SetActive(false);

            text_tank_full.gameObject.SetActive(true);
            text_tank_full_mobile.gameObject.SetActive(true);
        }
        else
        {
            panel_content.SetActive(true);
            panel_content_mobile.SetActive(true);

            text_tank_full.gameObject.SetActive(false);
            text_tank_full_mobile.gameObject.SetActive(false);
        }
    }

}
