/*
 * Opens a car shop when the player enters this trigger. It spawns the shop room from Resources
 * 1000 units above this spot, enables the room's own camera and wires this object's UI buttons,
 * texts and spawn points into the room's shop_car. All of this is passed in before the shop's
 * first Update, which needs these references. exit_car_shop undoes the view and UI changes and
 * destroys the room so the next entry builds a new one.
 */
using UnityEngine;
using UnityEngine.UI;

public class warp_car_shop : MonoBehaviour
{
    public Camera main_camera, camera_car_shop;
    public GameObject button_buy, button_car_left, button_car_right;
    public GameObject Panels_player_control;

    public GameObject canvas_car_shop;
    GameObject temp_inst_car_shop;

    public Transform point_newCar, point_newBike, point_old_vehicle;

    shop_car shop_car_scr;
    public Text text_player_money;
    public Text text_price_car;
    GameUI scr_GameUI;
   
    void Start()
    {
        for (int i = 0; i < localization_modules.Length; i++)
        {
            localization_modules[i].Initialization();
        }
        scr_GameUI = Camera.main.GetComponent<GameUI>();
    }

    public Localization_module[] localization_modules;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // A shop already open is not spawned twice.
            if (!temp_inst_car_shop)
            {
                
                canvas_car_shop.SetActive(true);
                scr_GameUI.isHide_Controls = true;

                // Placing the room high above keeps it apart from the level around it.
                temp_inst_car_shop = Instantiate(Resources.Load("Prefabs/Rooms/car_shop"), new Vector3(transform.position.x, transform.position.y + 1000, transform.position.z), Quaternion.Euler(0, -90, 0)) as GameObject;

                camera_car_shop = temp_inst_car_shop.transform.Find("Camera_shop").GetComponent<Camera>();

                shop_car_scr = temp_inst_car_shop.GetComponent<shop_car>();

                //Передача
                shop_car_scr.Button_car_left = button_car_left;
                shop_car_scr.Button_car_right = button_car_right;
                shop_car_scr.button_buy = button_buy;

                // The buttons are reused on every entry, so old listeners are removed to keep one
                // call per click.
                shop_car_scr.Button_car_right.GetComponent<Button>().onClick.RemoveAllListeners();
                shop_car_scr.Button_car_left.GetComponent<Button>().onClick.RemoveAllListeners();
                shop_car_scr.button_buy.GetComponent<Button>().onClick.RemoveAllListeners();

                // The right arrow calls select_car(0) to step forward and the left arrow calls
                // select_car(1) to step back.
                shop_car_scr.Button_car_right.GetComponent<Button>().onClick.AddListener(() => { shop_car_scr.select_car(0); });
                shop_car_scr.Button_car_left.GetComponent<Button>().onClick.AddListener(() => { shop_car_scr.select_car(1); });
                shop_car_scr.button_buy.GetComponent<Button>().onClick.AddListener(shop_car_scr.buy_car);


                shop_car_scr.text_price_car = text_price_car;

                shop_car_scr.point_newCar = point_newCar;
                shop_car_scr.point_newBike = point_newBike;
                shop_car_scr.point_old_vehicle = point_old_vehicle;

                shop_car_scr.scr_UI_element = Camera.main.GetComponent<UI_element>();
                // Needs at least three localization modules: index 1 gives the buy label and index
                // 2 the owned label.
                shop_car_scr.loc_names[0] = localization_modules[1].name;
                shop_car_scr.loc_names[1] = localization_modules[2].name;
                // The minimap's black overlay stays on while the shop is open and is turned off in
                // exit_car_shop.
                scr_GameUI.mapUI.mini_map_black.gameObject.SetActive(true);

                camera_car_shop.enabled = true;
            }
        }


    }

    public void exit_car_shop()
    {
        scr_GameUI.mapUI.mini_map_black.gameObject.SetActive(false);
        scr_GameUI.isHide_Controls = false;
        main_camera.enabled = true;
        camera_car_shop.enabled = false;
        canvas_car_shop.SetActive(false);

        // Destroying the room and unloading unused assets frees what the shop loaded from
        // Resources.
        Destroy(temp_inst_car_shop);
        Resources.UnloadUnusedAssets();

        // Cleared right away because Destroy finishes only at the end of the frame; the trigger
        // check can then spawn a new room.
        temp_inst_car_shop = null;
    }
}
