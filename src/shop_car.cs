/*
 * Runs a car shop that shows one vehicle at a time, sells it for money kept in PlayerPrefs and
 * spawns the bought vehicle into the world. select_car only moves id_select_car, and Update
 * notices the change on the next frame to show the chosen model, the arrow buttons and the price
 * label. buy_car charges the player, records ownership and the selected vehicle in PlayerPrefs,
 * and calls Create_vehicle. Create_vehicle swaps the new vehicle into the player_vehicles array of
 * the shared UI_element. The buttons, texts, spawn points and UI_element reference must be
 * assigned before the first Update runs.
 */
using UnityEngine.Purchasing;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class shop_car : MonoBehaviour
{

    /// <summary>
    /// Shown models, indexed in step with price_car; index 6 is handled as the bike in buy_car and
    /// Create_vehicle.
    /// </summary>
    public GameObject[] car;
    [HideInInspector]
    public GameObject button_buy, Button_car_left, Button_car_right;

    public int[] price_car;
    int player_money;
    int buy_car_load;

    /// <summary>
    /// Index that Update last displayed; any value that differs from id_select_car, such as 99,
    /// makes the next Update redraw.
    /// </summary>
    int id_select_car_temp;//проверка на изменение

    int id_select_car;
    float player_money_temp;

    public Text text_price_car;
    [HideInInspector]
    public Transform point_newCar, point_newBike, point_old_vehicle;
    AudioSource audio_no_money;
    [HideInInspector]
    public string[] loc_names = new string[2];

    void Start()
    {
        audio_no_money = GetComponent<AudioSource>();
        // 99 differs from the starting index 0, so the first Update draws the shop.
        id_select_car_temp = 99;
        player_money = PlayerPrefs.GetInt("player_money");
        player_money_temp = player_money;
    }
    void Update()
    {
        //Если выбрали другую машину
        if (id_select_car_temp != id_select_car)
        {
            // 0 means the shown vehicle is not owned yet; buy_car reads this cached value instead
            // of asking PlayerPrefs again.
            buy_car_load = PlayerPrefs.GetInt("buy_car_" + id_select_car);
            player_money = PlayerPrefs.GetInt("player_money");

            // The arrows hide at the ends of the list, e.g. with 7 models the left arrow is hidden
            // at index 0 and the right arrow at index 6.
            Button_car_left.SetActive(id_select_car > 0);
            Button_car_right.SetActive(id_select_car < car.Length - 1);

            if (buy_car_load == 0)
            {
                // Unowned: the buy label followed by the price, such as label + " $500"; owned
                // vehicles show the second label instead.
                text_price_car.text = loc_names[0] + " $" + price_car[id_select_car];
            }
            else
            {
                text_price_car.text = loc_names[1];
            }

            for (int i = 0; i < car.Length; i++)
            {
                car[i].SetActive(false);
            }
            car[id_select_car].SetActive(true);

            //изменена машина
            id_select_car_temp = id_select_car;
        }
    }

    /// <summary>
    /// Button 0 steps forward and 1 steps back, clamped to the array bounds; any other id does
    /// nothing.
    /// </summary>
    public void select_car(int id_button)
    {
        if (id_button == 0)
        {
            if (id_select_car < car.Length - 1)
            {
                id_select_car += 1;
            }
        }

        if (id_button == 1)
        {
            if (id_select_car > 0)
            {
                id_select_car -= 1;
            }
        }

    }
    public void buy_car()
    {

        if (buy_car_load == 0)
        {

            if (player_money >= price_car[id_select_car])
            {

                player_money -= price_car[id_select_car];


                PlayerPrefs.SetInt("player_money", player_money);
                PlayerPrefs.SetInt("buy_car_" + id_select_car, 1);


                Create_vehicle();
                // Once Update has drawn the current pick, id_select_car_temp equals id_select_car,
                // so this separates index 6 (bike keys) from the cars.
                if (id_select_car_temp != 6)
                {
                    PlayerPrefs.SetInt("select_car", id_select_car);
                    PlayerPrefs.SetInt("buy_car", 1);

                    PlayerPrefs.SetString("id_complete_aim", "0401");

                    if (scr_UI_element.player_vehicles[1])
                    {
                        // Fills the new car's fuel entry to 1 under the key its CarComponents
                        // provides.
                        PlayerPrefs.SetFloat(scr_UI_element.player_vehicles[1].GetComponent<CarComponents>().fuel_data.fuel_pp_key, 1);
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("select_bike", id_select_car);
                    PlayerPrefs.SetInt("buy_bike", 1);
                    PlayerPrefs.SetString("id_complete_aim", "0402");
                }

                // Forces the next Update to redraw, so the label switches from the price to the
                // owned text.
                id_select_car_temp = 99;
            }
            else
            {
                scr_UI_element.Not_enough_player_money();

            }
        }
        else
        {
            // Already owned: the vehicle is spawned and selected again with no charge.
            Create_vehicle();
            if (id_select_car_temp != 6)
            {
                PlayerPrefs.SetInt("select_car", id_select_car);
            }
            else
            {
                PlayerPrefs.SetInt("select_bike", id_select_car);
            }
        }


    }


    [HideInInspector]
    public UI_element scr_UI_element;
    public void Create_vehicle()
    {

        Transform point_pos;
        // Index 6 spawns at the bike point; every other index spawns at the car point.
        if (id_select_car == 6)
        {
            point_pos = point_newBike;
        }
        else
        {
            point_pos = point_newCar;
        }

        // The prefab is loaded by the name of the shown model, so each entry in car must share its
        // name with a prefab in that Resources folder.
        GameObject temp_veh = Instantiate(Resources.Load("Prefabs/Vehicles/Player_cars/" + car[id_select_car].name),
            point_pos.position, point_pos.rotation) as GameObject;


        CarComponents temp_car = temp_veh.GetComponent<CarComponents>();

        if (temp_car)
        {
            // Slot 1 holds the car: the old car is destroyed, and the bike in slot 0 is moved to
            // the old-vehicle point.
            Destroy(scr_UI_element.player_vehicles[1]);
            scr_UI_element.player_vehicles[1] = temp_veh;
            scr_UI_element.materials_day_time[0] = temp_car.material_car;

            scr_UI_element.player_vehicles[0].transform.position = point_old_vehicle.position;
            scr_UI_element.player_vehicles[0].transform.rotation = point_old_vehicle.rotation;
        }
        else if (temp_veh.GetComponent<BikeComponents>())
        {
            // Slot 0 holds the bike: the current car is moved aside, then the old bike is
            // destroyed and replaced.
            if (scr_UI_element.player_vehicles[1])
            {
                scr_UI_element.player_vehicles[1].transform.position = point_old_vehicle.position;
                scr_UI_element.player_vehicles[1].transform.rotation = point_old_vehicle.rotation;
            }

            Destroy(scr_UI_element.player_vehicles[0]);
            scr_UI_element.player_vehicles[0] = temp_veh;

        }
    }

}
