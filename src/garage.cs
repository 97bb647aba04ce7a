/*
 * Runs a garage trigger where the player cycles through owned cars and bikes. Start settles a
 * default selection on first run and spawns the stored car and bike into
 * scr_UI_element.player_vehicles, car in slot 1 and bike in slot 0. It then turns the stored
 * indices, which index name_all_cars for both kinds, into positions in name_avail_cars and
 * name_all_bikes. Entering the trigger opens the door, and Update shows the next buttons within 1
 * m. select_car or select_bike moves an index, Update notices the change, stores the choice and
 * starts spawn_car, and close_col later clears the selection flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class garage : MonoBehaviour
{
    float player_dist;
    /// <summary>
    /// The _t fields hold the index last acted on; Update compares them with the live index to
    /// detect a new pick.
    /// </summary>
    int id_select_car_t;
    int id_select_car;
    int id_select_bike_t;
    int id_select_bike;
    /// <summary>
    /// Both select methods set these together and close_col clears them; while they are set, the
    /// next buttons stay hidden.
    /// </summary>
    bool select_car_b;
    bool select_bike_b;
    bool isCan_select_bike_b;
    public GameObject button_next_car;
    public GameObject button_next_bike;
    public GameObject point_spawn_cars;
    public GameObject point_spawn_cars2;
    public GameObject collider_stop;
    public GameObject Enter_Circle;
    public string[] name_all_cars;
    public string[] name_all_bikes;
    List<string> name_avail_cars;
    UI_element scr_UI_element;
    GameUI scr_GameUI;
    DriveVehicle scr_DriveVehicle;
    public Localization_module[] localization_modules;

    Transform player;
    public Animator anim_garage;
    Coroutine t_cor_close_col;
    void Start() {
        for (int i = 0; i < localization_modules.Length; i++) {
            localization_modules[i].Initialization();
        }
        scr_UI_element = Camera.main.GetComponent<UI_element>();
        scr_GameUI = Camera.main.GetComponent<GameUI>();
        Creating_list_avail_cars();

        gta_start scr_gta_start = scr_UI_element.GetComponent<gta_start>();
        // A stored select_bike of 0 marks a first run. If index 6 has been bought, it becomes the
        // bike and buy_bike is set; otherwise entry 12 is selected. The first available car
        // becomes the selected car.
        if (PlayerPrefs.GetInt("select_bike") == 0) {
            if (PlayerPrefs.GetInt("buy_car_" + 6) == 1) {
                PlayerPrefs.SetInt("buy_bike", 1);
                PlayerPrefs.SetInt("select_bike", 6);
            }
            else {
                PlayerPrefs.SetInt("select_bike", 12);
            }
            if (name_avail_cars.Count > 0) {
                int id_car = 0;
                for (int i = 0; i < name_all_cars.Length; i++) {
                    if (name_avail_cars[0] == name_all_cars[i]) {
                        id_car = i;
                        break;
                    }
                }
                PlayerPrefs.SetInt("select_car", id_car);
            }
        }

        id_select_car = PlayerPrefs.GetInt("select_car");
        if (PlayerPrefs.GetInt("buy_car") == 1) {
            // name_all_cars holds prefab names under Resources, so the stored index picks the
            // prefab.
            GameObject car = Instantiate(Resources.Load("Prefabs/Vehicles/Player_cars/" + name_all_cars[id_select_car]), point_spawn_cars.transform.position, point_spawn_cars.transform.rotation) as GameObject;
            scr_UI_element.player_vehicles[1] = car;
            scr_UI_element.materials_day_time[0] = car.GetComponent<CarComponents>().material_car;
            // When b_house is 0 the car goes to a start point. A random one is picked if gta_start
            // has none yet, and the bike below reuses the same id_start.
            if (PlayerPrefs.GetInt("b_house") == 0) {
                if (scr_gta_start.id_start == -1) {
                    scr_gta_start.id_start = Random.Range(0, scr_gta_start.start_points.Length);
                }
                car.transform.position = scr_gta_start.start_points_car[scr_gta_start.id_start].position;
                car.transform.rotation = scr_gta_start.start_points_car[scr_gta_start.id_start].rotation;
            }
        }


        // Turns the name_all_cars index into a position in name_avail_cars; if the name is not
        // found, the raw index stays.
        for (int i = 0; i < name_avail_cars.Count; i++) {
            if (name_all_cars[id_select_car] == name_avail_cars[i]) {
                id_select_car = i;
                break;
            }
        }
        id_select_car_t = id_select_car;


        id_select_bike = PlayerPrefs.GetInt("select_bike");
        // The bike is spawned unconditionally and replaces any vehicle already in slot 0.
        GameObject bike = Instantiate(Resources.Load("Prefabs/Vehicles/Player_cars/" + name_all_cars[id_select_bike]), point_spawn_cars2.transform.position, point_spawn_cars2.transform.rotation) as GameObject;
        if (scr_UI_element.player_vehicles[0]) {
            Destroy(scr_UI_element.player_vehicles[0]);
        }

        scr_UI_element.player_vehicles[0] = bike;
        if (PlayerPrefs.GetInt("b_house") == 0) {
            if (scr_gta_start.id_start == -1) {
                scr_gta_start.id_start = Random.Range(0, scr_gta_start.start_points.Length);
            }
            bike.transform.position = scr_gta_start.start_points_scooter[scr_gta_start.id_start].position;
            bike.transform.rotation = scr_gta_start.start_points_scooter[scr_gta_start.id_start].rotation;
        }
        // Same conversion for the bike, into a position in name_all_bikes.
        for (int i = 0; i < name_all_bikes.Length; i++) {
            if (name_all_cars[id_select_bike] == name_all_bikes[i]) {
                id_select_bike = i;
                break;
            }
        }
        id_select_bike_t = id_select_bike;
    }
    void Update() {
        if (player != null) {
            player_dist = Vector3.Distance(transform.position, player.position);
            // Beyond 10 m the door shuts and the player is dropped; the rest of this frame still
            // runs with the last distance and hides the buttons.
            if (player_dist > 10) {
                collider_stop.SetActive(true);
                anim_garage.Play("close_door");
                player = null;
            }
            if (player_dist < 1f) {
                // The car button needs at least two available cars; the bike button needs
                // buy_bike, which is checked on entry.
                if (name_avail_cars.Count > 1) {
                    if (!select_car_b) {
                        button_next_car.SetActive(true);
                    }
                    else if (button_next_car.activeSelf)
                        button_next_car.SetActive(false);
                }
                if (isCan_select_bike_b) {
                    if (!select_bike_b) {
                        button_next_bike.SetActive(true);
                    }
                    else if (button_next_bike.activeSelf)
                        button_next_bike.SetActive(false);
                }
                if (Enter_Circle.activeSelf) {
                    Enter_Circle.SetActive(false);
                }
            }
            else {
                if (button_next_car.activeSelf) {
                    button_next_car.SetActive(false);
                }
                if (button_next_bike.activeSelf) {
                    button_next_bike.SetActive(false);
                }
                if (!Enter_Circle.activeSelf) {
                    Enter_Circle.SetActive(true);
                }
            }

            // collider_stop goes up on any change, but a swap is saved and spawned only while
            // select_car_b is set. The position in name_avail_cars is mapped back to its
            // name_all_cars index for storage.
            if (id_select_car_t != id_select_car) {
                collider_stop.SetActive(true);
                if (select_car_b) {
                    anim_garage.Play("close_door");
                    int id_car = 0;
                    for (int i = 0; i < name_all_cars.Length; i++) {
                        if (name_avail_cars[id_select_car] == name_all_cars[i]) {
                            id_car = i;
                            break;
                        }
                    }
                    PlayerPrefs.SetInt("select_car", id_car);
                    // The new vehicle appears 3.5 s later.
                    StartCoroutine(spawn_car(3.5f, id_car));
                }

                id_select_car_t = id_select_car;
            }

            // Mirrors the car branch for bikes, mapping from name_all_bikes.
            if (id_select_bike_t != id_select_bike) {
                collider_stop.SetActive(true);
                if (select_bike_b) {
                    anim_garage.Play("close_door");
                    int id_car = 0;
                    for (int i = 0; i < name_all_cars.Length; i++) {
                        if (name_all_bikes[id_select_bike] == name_all_cars[i]) {
                            id_car = i;
                            break;
                        }
                    }
                    PlayerPrefs.SetInt("select_bike", id_car);
                    StartCoroutine(spawn_car(3.5f, id_car));
                }
                id_select_bike_t = id_select_bike;
            }


        }
    }
    /// <summary>
    /// Re-enables driving, then places the prefab by its component. A CarComponents prefab replaces
    /// slot 1 and parks the bike at the second point. A BikeComponents prefab replaces slot 0 and
    /// parks the car there if one exists.
    /// </summary>
    IEnumerator spawn_car(float timer, int _id_select_car) {
        yield return new WaitForSeconds(timer);
        GameObject car = Instantiate(Resources.Load("Prefabs/Vehicles/Player_cars/" + name_all_cars[_id_select_car]), point_spawn_cars.transform.position, point_spawn_cars.transform.rotation) as GameObject;
        scr_DriveVehicle.CanDrive(true);
        CarComponents car_com = car.GetComponent<CarComponents>();
        if (car_com) {
            Destroy(scr_UI_element.player_vehicles[1]);
            scr_UI_element.player_vehicles[0].transform.position = point_spawn_cars2.transform.position;
            scr_UI_element.player_vehicles[0].transform.rotation = point_spawn_cars2.transform.rotation;
            scr_UI_element.player_vehicles[1] = car;
            scr_UI_element.materials_day_time[0] = car_com.material_car;
        }
        else if (car.GetComponent<BikeComponents>()) {
            Destroy(scr_UI_element.player_vehicles[0]);
            if (scr_UI_element.player_vehicles[1]) {
                scr_UI_element.player_vehicles[1].transform.position = point_spawn_cars2.transform.position;
                scr_UI_element.player_vehicles[1].transform.rotation = point_spawn_cars2.transform.rotation;
            }
            scr_UI_element.player_vehicles[0] = car;
        }
        // A fresh close_col clears the flags 2.5 s later; since they are still set now, the door
        // reopens.
        t_cor_close_col = StartCoroutine("close_col");
        if (select_car_b | select_bike_b) {
            anim_garage.Play("open_door");
        }
        scr_GameUI.isHide_Controls = false;
    }

    /// <summary>
    /// After 2.5 s, lowers collider_stop and clears both flags, which lets Update show the next
    /// buttons again. The select methods stop this coroutine so a pending run can't clear the flags
    /// mid-swap.
    /// </summary>
    IEnumerator close_col() {
        yield return new WaitForSeconds(2.5f);
        collider_stop.SetActive(false);
        select_car_b = false;
        select_bike_b = false;
    }

    /// <summary>
    /// Only the first entrant is tracked until Update drops it beyond 10 m; a Vehicle entering
    /// takes scr_UI_element.player as the tracked transform. Each entry rebuilds the available car
    /// list so newly bought cars show up.
    /// </summary>
    private void OnTriggerEnter(Collider col) {
        if (col.tag == "Player" & player == null) {
            player = col.transform;
            if (!scr_DriveVehicle) {
                scr_DriveVehicle = player.GetComponent<DriveVehicle>();
            }
            t_cor_close_col = StartCoroutine(close_col());
            anim_garage.Play("open_door");
            select_car_b = false;
            select_bike_b = false;
            if (PlayerPrefs.GetInt("buy_bike") > 0) {
                isCan_select_bike_b = true;
            }
            Creating_list_avail_cars();
        }
        if (col.tag == "Vehicle" & player == null) {
            if (!player) {
                player = scr_UI_element.player.transform;
            }
            if (!scr_DriveVehicle) {
                scr_DriveVehicle = player.GetComponent<DriveVehicle>();
            }
            anim_garage.Play("open_door");
            t_cor_close_col = StartCoroutine(close_col());
            select_car_b = false;
            select_bike_b = false;
            if (PlayerPrefs.GetInt("buy_bike") > 0) {
                isCan_select_bike_b = true;
            }
            Creating_list_avail_cars();
        }
    }

    /// <summary>
    /// Wraps past the last available car; with three cars, index 2 goes to 0. It relies on
    /// scr_DriveVehicle and t_cor_close_col being set by OnTriggerEnter, so it must follow an
    /// entry.
    /// </summary>
    public void select_car() {
        if (id_select_car < name_avail_cars.Count - 1) {
            id_select_car++;
        }
        else {
            id_select_car = 0;
        }
        scr_DriveVehicle.CanDrive(false);
        StopCoroutine(t_cor_close_col);
        select_car_b = true;
        select_bike_b = true;
        scr_GameUI.isHide_Controls = true;
    }
    /// <summary>
    /// Same as select_car, but cycles through all of name_all_bikes with no ownership filter.
    /// </summary>
    public void select_bike() {
        if (id_select_bike < name_all_bikes.Length - 1) {
            id_select_bike++;
        }
        else {
            id_select_bike = 0;
        }
        scr_DriveVehicle.CanDrive(false);
        StopCoroutine(t_cor_close_col);
        select_car_b = true;
        select_bike_b = true;
        scr_GameUI.isHide_Controls = true;
    }

    /// <summary>
    /// Keeps bought entries whose names differ from the first two bike names, so name_all_bikes
    /// needs at least two entries. The buy_car_ keys are indexed by position in name_all_cars.
    /// </summary>
    void Creating_list_avail_cars() {
        name_avail_cars = new List<string>();
        for (int i = 0; i < name_all_cars.Length; i++) {
            if ((name_all_cars[i] != name_all_bikes[0]
                & name_all_cars[i] != name_all_bikes[1])
                && PlayerPrefs.GetInt("buy_car_" + i) == 1) {
                name_avail_cars.Add(name_all_cars[i]);
            }
        }
    }
}
