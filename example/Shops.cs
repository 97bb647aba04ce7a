// The city's shops: the clothes shop's room, the car dealer with its showroom prefab, the garage,
// and the player's vehicle prefabs that the garage and the dealer spawn.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The player's vehicles by their buy_car_&lt;i&gt; index: 6 is the motorbike, 12 the
        /// scooter every player owns; the showroom sells 0 to 11.</summary>
        public static readonly string[] Vehicles = { "Hatchback", "Sedan", "Pickup", "Van", "Coupe", "Jeep", "Motorbike", "Minivan", "Estate", "Cabrio", "Roadster", "Limousine", "Scooter" };
        /// <summary>
        /// The prices line up with Vehicles 0 to 11; the Scooter at 12 has none. Its length of 12
        /// sets how many showroom cars CarDealer makes. For example, index 6, the Motorbike, costs
        /// 1000.
        /// </summary>
        static readonly int[] VehiclePrices = { 1500, 2500, 3500, 4500, 6000, 8000, 1000, 9000, 10000, 12000, 15000, 20000 };

        /// <summary>The clothes by shop panel (1 shirts, 2 trousers, 3 the headwear menu, 4 caps,
        /// 5 hats), with their prices.</summary>
        static readonly string[][] Clothes =
        {
            new[] { "White T-shirt", "Striped shirt", "Hoodie", "Leather jacket" },
            new[] { "Jeans", "Shorts", "Suit trousers" },
            new string[0],
            new[] { "Red cap", "Blue cap", "Black cap" },
            new[] { "Straw hat", "Cowboy hat", "Top hat", "Helmet" },
        };
        /// <summary>
        /// Each row has to be as long as the matching Clothes row, because DressShop indexes both
        /// with the same i. Row 2 is empty for the headwear menu.
        /// </summary>
        static readonly int[][] ClothesPrices = { new[] { 50, 120, 250, 900 }, new[] { 60, 40, 400 }, new int[0], new[] { 30, 30, 45 }, new[] { 80, 150, 300, 500 } };

        /// <summary>
        /// CarDealer reads the Camera of "Main Camera" and the player-control panels from gameUI,
        /// so both must be set up before this runs.
        /// </summary>
        static void Shops(UI_element ui, GameUI gameUI)
        {
            Go("Player", typeof(ThirdPersonUserControl), typeof(DriveVehicle));
            for (int i = 0; i < Vehicles.Length; i++) VehiclePrefab(i);
            DressShop();
            CarDealer(ui, gameUI);
            Garage();
        }

        /// <summary>
        /// Unlike Go, Child always makes a new object and never looks for an existing one by name.
        /// Two calls with one name give two children.
        /// </summary>
        static GameObject Child(GameObject parent, string name, params System.Type[] components)
        {
            var go = new GameObject(name, components);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>
        /// Go reuses an existing object, so calling Point again on the same path moves that object
        /// rather than adding another.
        /// </summary>
        static Transform Point(string path, float x, float y, float z)
        {
            var t = Go(path).transform;
            t.localPosition = new Vector3(x, y, z);
            return t;
        }

        static void VehiclePrefab(int i)
        {
            // Indices 6 and 12 are the two bikes; every other index becomes a car with
            // VehicleControl.
            bool bike = i == 6 || i == 12;
            var go = bike ? Prefab(Vehicles[i], typeof(BikeComponents), typeof(BikeControl), typeof(BoxCollider))
                : Prefab(Vehicles[i], typeof(CarComponents), typeof(VehicleControl), typeof(BoxCollider));
            go.tag = "Vehicle";
            // Child paths below are built from "Resources/" plus the vehicle's name, for example
            // "Resources/Sedan/Handle_left".
            string path = "Resources/" + Vehicles[i];
            if (bike)
            {
                go.GetComponent<BikeComponents>().get_in_trigger = Go(path + "/Get_in_trigger").transform;
                go.GetComponent<BikeComponents>().handleTrigger = Go(path + "/Handle_trigger").transform;
            }
            else
            {
                var parts = go.GetComponent<CarComponents>();
                parts.getIn_trigger = Go(path + "/GetIn_trigger").transform;
                parts.handleTrigger = Go(path + "/Handle_left").transform;
                parts.handleTrigger_right = Go(path + "/Handle_right").transform;
                // Each car gets its own Material from the "Reflective" shader, named after the
                // vehicle, for example "Sedan_paint".
                parts.material_car = new Material(Shader.Find("Reflective")) { name = Vehicles[i] + "_paint" };
                // The key is "fuel_" plus the vehicle's name, so each car's fuel has its own key,
                // for example "fuel_Sedan".
                parts.fuel_data.fuel_pp_key = "fuel_" + Vehicles[i];
            }
            Marker(go, bike ? "Radar_scooter" : "Radar_car");
            // The prefab is registered under the vehicle's name, for example
            // "Prefabs/Vehicles/Player_cars/Scooter".
            Resources.Register("Prefabs/Vehicles/Player_cars/" + Vehicles[i], go);
        }

        /// <summary>The clothes shop's room, reached through its Take_Message relay ("dress").</summary>
        static void DressShop()
        {
            const string root = "Dress_shop", panel = root + "/Panel_Dress/";
            var shop = Add<Dress_Shop>(root);
            shop.transform.position = new Vector3(0, 1000, 200);
            shop.pointer_dress = Go(root + "/Pointer");
            shop.mirror = Inactive(root + "/Mirror");
            shop.pos_player = Point(root + "/Pos_player", 0, 0, 0);
            shop.pos_camera = Point(root + "/Pos_camera", 0, 1.5f, 3);
            shop.pos_player_buy = Point(root + "/Pos_player_buy", 0, 0, -4);

            // The panel gets its RectTransform before any of its children are made below it.
            Add<RectTransform>(root + "/Panel_Dress");
            string[] panels = { "Types", "Shirts", "Trousers", "Headwear", "Caps", "Hats" };
            shop.panels_shop_type = new GameObject[panels.Length];
            // Only panel 0, "Types", starts active; every shop panel starts hidden.
            for (int p = 0; p < panels.Length; p++) shop.panels_shop_type[p] = p == 0 ? Go(panel + panels[p]) : Inactive(panel + panels[p]);
            // There are five shops, one per Clothes row. Shop s uses panel panels[s + 1], so s = 3
            // is "Caps" and s = 2, "Headwear", has no items.
            shop.shops = Serialization.NewArray<Dress_Shop.Drees_shop_types>(Clothes.Length);
            for (int s = 0; s < Clothes.Length; s++)
            {
                shop.shops[s].name_shop = panels[s + 1];
                shop.shops[s].shop_sources = Serialization.NewArray<Dress_Shop.Drees_shop_source>(Clothes[s].Length);
                for (int i = 0; i < Clothes[s].Length; i++)
                {
                    // the shirts' rows sit one level deeper, under the panel's first child
                    string row = panel + panels[s + 1] + (s == 0 ? "/Content/Item_" : "/Item_") + i;
                    var item = shop.shops[s].shop_sources[i];
                    // Name and cost come from the same [s][i] cell of Clothes and ClothesPrices.
                    item.name = Clothes[s][i];
                    item.cost = ClothesPrices[s][i];
                    item.text_name = Label(row + "/Name");
                    item.text_cost = Label(row + "/Cost");
                }
            }
            // The five keys pair with the five labels below by index. The Caps and Hats labels sit
            // under the Headwear panel, which is their menu.
            shop.names_shop_type_key_localization = new[] { "Shop_shirts", "Shop_trousers", "Shop_headwear", "Shop_caps", "Shop_hats" };
            shop.text_shop_type = new[] { Label(panel + "Types/Shirts"), Label(panel + "Types/Trousers"), Label(panel + "Types/Headwear"), Label(panel + "Headwear/Caps"), Label(panel + "Headwear/Hats") };
            shop.anim_button_buy = Inactive(Anim(panel + "Button_buy", "buy_button_anim"));
            shop.buy_icon = Img(panel + "Button_buy/Icon");
            shop.buy_text = Label(panel + "Button_buy/Text");
            // Index 0 is the buy sprite and index 1 the select sprite.
            shop.buy_sprites = new[] { Art("Buy"), Art("Select") };
            shop.localization_modules = new[]
            {
                Module("Clothes_shop", Label(panel + "Title")), Module("Back", Label(panel + "Button_back/Text")),
                Module("Shop_try_on", Label(panel + "Hint")), Module("Shop_buy"), Module("Shop_put_on"),
            };
            // The panel is hidden only after all its children have been built.
            shop.panel_Dress = Inactive(root + "/Panel_Dress");
        }

        /// <summary>The dealer's trigger, its canvas, and the showroom prefab it loads.</summary>
        static void CarDealer(UI_element ui, GameUI gameUI)
        {
            const string root = "Car_dealer", canvas = "Canvas/Car_shop";
            var dealer = Add<warp_car_shop>(root);
            dealer.transform.position = new Vector3(-30, 0, -20);
            dealer.main_camera = Go("Main Camera").GetComponent<Camera>();
            dealer.Panels_player_control = gameUI.panels.playerControl;
            dealer.text_player_money = ui.text_player_money;
            // The new-car, new-bike and old-vehicle points are local to the dealer, set at x 0, 3
            // and -3 along the same z.
            dealer.point_newCar = Point(root + "/New_car", 0, 0, 6);
            dealer.point_newBike = Point(root + "/New_bike", 3, 0, 6);
            dealer.point_old_vehicle = Point(root + "/Old_vehicle", -3, 0, 6);
            dealer.button_car_left = Go(canvas + "/Button_left", typeof(Button));
            dealer.button_car_right = Go(canvas + "/Button_right", typeof(Button));
            dealer.button_buy = Go(canvas + "/Button_buy", typeof(Button));
            dealer.text_price_car = Label(canvas + "/Price");
            dealer.localization_modules = new[] { Module("Car_shop", Label(canvas + "/Title")), Module("Car_price"), Module("Car_owned") };
            // The dealer's canvas starts hidden.
            dealer.canvas_car_shop = Inactive(canvas);

            var room = Prefab("car_shop", typeof(shop_car), typeof(AudioSource));
            var showroom = room.GetComponent<shop_car>();
            // The showroom camera starts disabled.
            Child(room, "Camera_shop", typeof(Camera)).GetComponent<Camera>().enabled = false;
            showroom.car = new GameObject[VehiclePrices.Length];
            // Each showroom car is an empty child named after Vehicles[i], for i from 0 to 11.
            for (int i = 0; i < showroom.car.Length; i++) showroom.car[i] = Child(room, Vehicles[i]);
            // The array itself is assigned, not copied, so shop_car and VehiclePrices share one
            // array.
            showroom.price_car = VehiclePrices;
            Resources.Register("Prefabs/Rooms/car_shop", room);
        }

        /// <summary>The garage: its door, spawn points, passage blocker and swap buttons.</summary>
        static void Garage()
        {
            const string root = "Garage", buttons = "Canvas/Garage/";
            var g = Add<garage>(root);
            g.transform.position = new Vector3(30, 0, -20);
            g.anim_garage = Anim(root + "/Door", "close_door");
            g.point_spawn_cars = Point(root + "/Spawn_car", 0, 0, 3).gameObject;
            g.point_spawn_cars2 = Point(root + "/Spawn_bike", 3, 0, 3).gameObject;
            g.collider_stop = Go(root + "/Collider_stop", typeof(BoxCollider));
            g.Enter_Circle = Go(root + "/Enter_Circle");
            // name_all_cars is the same Vehicles array, so it also holds the two bikes at 6 and
            // 12. name_all_bikes lists the Scooter before the Motorbike.
            g.name_all_cars = Vehicles;
            g.name_all_bikes = new[] { Vehicles[12], Vehicles[6] };
            // Both swap buttons start hidden.
            g.button_next_car = Inactive(buttons + "Button_next_car");
            g.button_next_bike = Inactive(buttons + "Button_next_bike");
            g.localization_modules = new[] { Module("Garage_next_car", Label(buttons + "Button_next_car/Text")), Module("Garage_next_bike", Label(buttons + "Button_next_bike/Text")) };
        }
    }
}
