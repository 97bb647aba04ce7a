// The city scene (SmallCityTouch): the main camera with the HUD and the phone, the player, the
// player's vehicles, the map and its cameras, the map markers and the start points.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The story missions, in the order Mission_manager_story loads them.</summary>
        public static readonly string[] StoryMissions = { "Mission_0", "Mission_1", "First_day_pizza", "Tut_Aims", "Tut_sms_buy_home" };
        /// <summary>The jobs of the phone, by the index the missions report them with.</summary>
        public static readonly string[] Jobs = { "Pizza_delivery", "Garbager", "Builder", "Thief" };
        /// <summary>The map legend's markers, by their map_status index.</summary>
        public static readonly string[] Legend = { "Hotel", "Pizzeria", "Beach", "Real_estate", "Missions" };

        /// <summary>
        /// Shorthand for Add&lt;Image&gt;; every picture, icon and progress line of the HUD, phone
        /// and map below is taken through it.
        /// </summary>
        static Image Img(string path) { return Add<Image>(path); }
        /// <summary>
        /// Returns the Animator that Add gives for the path, with defaultState set. With no second
        /// argument the state stays the empty string, as for the warp image and the licence card.
        /// </summary>
        static Animator Anim(string path, string defaultState = "")
        {
            var a = Add<Animator>(path);
            a.defaultState = defaultState;
            return a;
        }
        /// <summary>
        /// A new Sprite that carries nothing but its name, so each sprite set up here is told apart
        /// by name alone; Art("Radar_Hotel") is the sprite named "Radar_Hotel".
        /// </summary>
        static Sprite Art(string name) { return new Sprite { name = name }; }
        /// <summary>
        /// Hides the component's GameObject and hands back the same component, so it can wrap a
        /// call in place, as in Inactive(Img(root + "/Image_money")) or Inactive(Anim(...)).
        /// </summary>
        static T Inactive<T>(T c) where T : Component { c.gameObject.SetActive(false); return c; }

        /// <summary>A prefab: an object kept out of the scene, under the Resources holder.</summary>
        public static GameObject Prefab(string name, params System.Type[] components)
        {
            // The object gets the given components when it is created. SetParent with
            // worldPositionStays false keeps its local position, rotation and scale as they are,
            // now taken relative to Resources.Holder.
            var go = new GameObject(name, components);
            go.transform.SetParent(Resources.Holder, false);
            return go;
        }

        /// <summary>
        /// Registers four folders, each with the type of asset it holds. City runs this as its
        /// first step, so the registrations are in place before the rest of the scene is built.
        /// </summary>
        static void Assets()
        {
            Resources.RegisterFolder("Sounds", typeof(AudioClip));
            Resources.RegisterFolder("Materials", typeof(Material));
            Resources.RegisterFolder("Prefabs/Room_customization/Materials", typeof(Material));
            Resources.RegisterFolder("Prefabs", typeof(GameObject));
        }

        /// <summary>
        /// Builds the whole city in one pass: assets, then the managers added to the main camera
        /// object, the player and start points, the HUD, map, phone and objectives, the pool of
        /// carried objects, and last the places and jobs. Later steps read fields that earlier ones
        /// set, so moving a call can leave a reference unset; each such case is marked where the
        /// call is made.
        /// </summary>
        static void City()
        {
            Assets();
            var cam = MainCamera();
            var camGo = cam.gameObject;
            // Nothing farther than 200 units from the main camera is drawn.
            cam.farClipPlane = 200;
            var ui = camGo.AddComponent<UI_element>();
            var gameUI = camGo.AddComponent<GameUI>();
            var playerCamera = camGo.AddComponent<PlayerCamera>();
            var vehicleCamera = camGo.AddComponent<VehicleCamera>();
            // Both cameras sit on the main camera object. PlayerCamera is the one enabled at
            // start, with the player as its target (set below).
            vehicleCamera.enabled = false;
            camGo.AddComponent<GameControl>();
            var start = camGo.AddComponent<gta_start>();
            var pool = camGo.AddComponent<Pool>();
            camGo.AddComponent<TSTrafficSpawner>();
            camGo.AddComponent<Options_loader>();
            // The grayscale effect is added but starts switched off.
            camGo.AddComponent<GrayscaleEffect>().enabled = false;
            // These two keys are the ones Stats shows as bars and the job demands read as
            // pPrefs_key_char and pPrefs_key_char2.
            camGo.AddComponent<Characteristic>().pprefs_keys = new[] { "Muscles", "Fat" };

            // the player
            var player = Go("Player", typeof(Animator), typeof(Rigidbody), typeof(CapsuleCollider));
            player.tag = "Player";
            var body = player.AddComponent<Player_body>();
            body.mesh = Add<SkinnedMeshRenderer>("Player/Body");
            body.pos_Head = Go("Player/Head").transform;
            body.shadow = Go("Player/Shadow");
            // The same player is given to the camera to follow, as a transform, and to ui.player,
            // as a GameObject.
            playerCamera.target = player.transform;
            ui.player = player;

            // start points
            start.start_points = Points("Start/Player", 3, 0);
            // Like the player's points, three each: the car's at x 4 and the scooter's at x -4,
            // both at z 0, 10 and 20 as Points places them.
            start.start_points_car = Points("Start/Car", 3, 4);
            start.start_points_scooter = Points("Start/Scooter", 3, -4);

            // the player's vehicles, 0 the bike and 1 the car: the garage spawns them (Shops.cs)
            ui.player_vehicles = new GameObject[2];

            // light, sky and materials
            ui.dir_Light = Add<Light>("Directional Light");
            ui.dir_Light.type = LightType.Directional;
            ui.sky_day = new Material(Shader.Find("Skybox")) { name = "Sky_day" };
            ui.sky_night = new Material(Shader.Find("Skybox")) { name = "Sky_night" };
            ui.materials_day_time = new[] { new Material(Shader.Find("Reflective")) { name = "Windows" }, new Material(Shader.Find("Reflective")) { name = "Cars" } };
            ui.color_day = new Color(0.8f, 0.8f, 0.8f, 1);
            ui.color_night = new Color(0.1f, 0.1f, 0.2f, 1);
            ui.color_add_money = Color.green;
            ui.color_remove_money = Color.red;
            ui.speed_time = 1;
            // ~0 has every bit set, so the first mask takes all layers. The second sets bits 0 and
            // 5, the Default and UI layers in a new Unity project, which gives the value 33.
            ui.layer_masks = new LayerMask[] { ~0, 1 << 0 | 1 << 5 };

            Hud(ui);
            Congratulation(ui);
            // MapAndRadar sets gameUI.scr_Map_manager, which the buildings panel in Builder reads
            // at the end of City.
            MapAndRadar(gameUI, ui);
            // Phone builds its licence modules from d.cong_licences, which Congratulation has just
            // filled, so it must stay after Congratulation.
            Phone(gameUI, ui);
            // Needs points panel_congratulation at the same "Canvas/Congratulation" object that
            // Congratulation built.
            Needs(gameUI);
            Story(ui);

            ui.skidmarks = Add<RCCSkidmarks>("Skidmarks");
            gameUI.scr_RCCDashboardInputs = Add<RCCDashboardInputs>("Canvas/Dashboard");
            gameUI.scr_gta_start = start;

            // the pool of carried objects, by their names
            foreach (var name in new[] { "Cement", "Sand", "Stone", "Wood", "WorkForm", "Garbage", "Canister", "Pizza" })
            {
                // Each of the eight names gets an entry whose prefab is a Prefab with a
                // BoxCollider, with two kept in the pool. Builder later looks up seven of them by
                // inspector_name (all but Pizza) and adds Water and Concrete through its own
                // Pooled calls.
                var entry = new main_pool();
                Serialization.InitFields(entry);
                entry.inspector_name = name;
                entry.names = new[] { name };
                entry.prefab = Prefab(name, typeof(BoxCollider));
                entry.count_in_pool = 2;
                pool.pool.Add(entry);
            }

            // after the Objectives_manager, whose Start frees the aim slots that GenerationAims fills
            var story = camGo.AddComponent<Mission_manager_story>();
            story.name_mission_prefab = StoryMissions;
            Warehouse();
            Shops(ui, gameUI);
            PizzaDelivery(ui, pool);
            GarbageTruck();
            World(player.transform);
            Rooms();
            Contest();
            Thief();
            GasStation();
            // Builder comes last because it reads the pool.pool entries and
            // gameUI.scr_Map_manager, both set above.
            Builder(pool, gameUI);
        }

        /// <summary>
        /// Makes n transforms named path/0 to path/(n-1), in a column at x and spaced 10 apart
        /// along z from 0. For example, Points("Start/Car", 3, 4) gives (4,0,0), (4,0,10) and
        /// (4,0,20).
        /// </summary>
        static Transform[] Points(string path, int n, float x)
        {
            var points = new Transform[n];
            for (int i = 0; i < n; i++)
            {
                points[i] = Go(path + "/" + i).transform;
                points[i].position = new Vector3(x, 0, 10 * i);
            }
            return points;
        }

        /// <summary>
        /// Gives the object a radar mark: its Radar_target if GetComponent finds one, or else a new
        /// one. The sprite is named from the argument and drawn at sorting order 1 and scale 3.
        /// addInStart goes to isAddInStart and is true unless passed. The target is returned so
        /// that a caller can set its position, as Builder does for the building site's door.
        /// </summary>
        static Radar_target Marker(GameObject go, string sprite, bool addInStart = true)
        {
            var target = go.GetComponent<Radar_target>() ?? go.AddComponent<Radar_target>();
            target.isAddInStart = addInStart;
            target.radar_source.sprite = Art(sprite);
            target.radar_source.sortingOrder = 1;
            target.radar_source.scale = Vector3.one * 3;
            return target;
        }

        static void Hud(UI_element ui)
        {
            ui.text_player_money = Label("Canvas/HUD/Money/Text");
            ui.text_player_money_add = Label("Canvas/HUD/Money/Add");
            ui.anim_player_money_add = Anim("Canvas/HUD/Money/Add", "add_money_hide");
            // The popup's controller: "add" ends in "add_money_hide" while isExit is set (true by default).
            ui.anim_player_money_add.endTransitions["add"] = ("add_money_hide", "isExit");
            ui.anim_player_money_add.SetBool("isExit", true);
            ui.audioSorce_money = Add<AudioSource>("Canvas/HUD/Money");
            // The three money clips, in order: money added, money removed, not enough money.
            ui.audio_clip_money = new[] { new AudioClip { name = "Money_add" }, new AudioClip { name = "Money_remove" }, new AudioClip { name = "No_money" } };
            ui.text_time_world = Label("Canvas/HUD/Time/Text");
            ui.ButtonTakeMoney = Inactive("Canvas/HUD/ButtonTakeMoney");
            ui.TimeFreeMoney = Img("Canvas/HUD/FreeMoneyTimer");
            ui.image_drive_vehicle = Img("Canvas/HUD/Drive");
            ui.text_message = Label("Canvas/HUD/Message/Text");
            Anim("Canvas/HUD/Message", "Message_Null");
            ui.text_talking = Label("Canvas/HUD/Talking/Text");
            Label("Canvas/HUD/Talking/Button_skip/Text");
            Add<Button>("Canvas/HUD/Talking/Button_skip");
            Img("Canvas/HUD/Talking/image_talker");
            // The talking panel is built with its label, skip button and picture, then hidden as a
            // whole.
            Inactive("Canvas/HUD/Talking");
            ui.anim_image_warp = Anim("Canvas/HUD/Warp_image");
            ui.scr_arrow = Add<LookAtTargetController>("Arrow");
            var track = Add<Target_track>("Canvas/HUD/Target_track");
            track.indicator_target = Go("Canvas/HUD/Target_track/Indicator").transform;
            track.image_target = Img("Canvas/HUD/Target_track/Indicator/Image");
            track.text_distance = Label("Canvas/HUD/Target_track/Indicator/Distance");
            track.offset_y = 40;
            ui.localization_modules = new[]
            {
                Module("Not_enough_money"), Module("New_job"), Module("Reward"),
                Module("Promotion"), Module("You_bought"), Module("Licence_received"),
            };
            ui.sprites_congratulation = new[] { Art("Money") };
            // One sprite per job, in the same order as Jobs: pizza delivery, garbage, builder,
            // thief.
            ui.sprite_works = new[] { Art("Pizza"), Art("Garbage"), Art("Builder"), Art("Thief") };
        }

        /// <summary>
        /// Fills the congratulation card on ui and ui.driving_licence_sources and hides each of its
        /// pictures, then hides the card's root last. The "wasted" panel is a separate root and is
        /// hidden too.
        /// </summary>
        static void Congratulation(UI_element ui)
        {
            const string root = "Canvas/Congratulation";
            ui.panel_congratulation = Add<RectTransform>(root);
            ui.panel_wasted = Add<RectTransform>("Canvas/Wasted");
            Inactive("Canvas/Wasted");
            var d = ui.driving_licence_sources;
            d.anim_driving_licence_cong = Inactive(Anim(root + "/Card/Licence"));
            // Three licence texts, Licence_0 to Licence_2. Phone ties index 0 to the moto licence,
            // 1 to car and 2 to truck.
            d.cong_licences = Texts(root + "/Card/Licence/Licence_", 3);
            d.text_congratulation = Label(root + "/Title");
            d.text_cong_des = Label(root + "/Description");
            d.text_money = Label(root + "/Money");
            ui.button_congratulation_ok = Add<Button>(root + "/Button_ok");
            // The OK button runs ui.Button_ok_cong.
            ui.button_congratulation_ok.onClick.AddListener(ui.Button_ok_cong);
            d.text_cong_ok = Label(root + "/Button_ok/Text");
            d.image_cong_money = Inactive(Img(root + "/Image_money"));
            d.image_cong_work = Inactive(Img(root + "/Image_work"));
            d.image_plus = Inactive(Img(root + "/Image_plus"));
            d.image_arrow = Inactive(Img(root + "/Image_arrow"));
            d.image_licence = Inactive(Img(root + "/Image_licence"));
            d.image_buy_building = Inactive(Img(root + "/Image_building"));
            d.image_dream = Inactive(Img(root + "/Image_dream"));
            Inactive(root);
        }

        /// <summary>
        /// Makes n labels named prefix0 to prefix(n-1); for example, Texts(".../Licence_", 3) gives
        /// Licence_0, Licence_1 and Licence_2.
        /// </summary>
        static Text[] Texts(string prefix, int n)
        {
            var texts = new Text[n];
            for (int i = 0; i < n; i++) texts[i] = Label(prefix + i);
            return texts;
        }

        static void MapAndRadar(GameUI gameUI, UI_element ui)
        {
            var map = gameUI.mapUI;
            map.mapPlane = Go("Map/MapPlane", typeof(MoveMap)).transform;
            // The map plane carries a MoveMap, but it starts disabled.
            map.mapPlane.GetComponent<MoveMap>().enabled = false;
            // An orthographic camera's size is half of its view height, so size 200 from 300 units
            // up shows 400 units of the world from top to bottom. This camera starts disabled.
            map.bigMapView = Add<Camera>("Map Cameras/BigMap");
            map.bigMapView.orthographic = true;
            map.bigMapView.orthographicSize = 200;
            map.bigMapView.enabled = false;
            map.bigMapView.transform.position = new Vector3(0, 300, 0);
            map.miniMapView = Add<Camera>("Map Cameras/MiniMap");
            map.miniMapView.orthographic = true;
            // The player's map icon is a Prefab with a SpriteRenderer, kept under the Resources
            // holder and not in the scene.
            map.playerIcon = Prefab("Player_icon", typeof(SpriteRenderer));
            map.radar_border_dist = 40;
            map.mini_map_black = Inactive(Img("Canvas/MiniMap/Black"));
            map.button_show_map = Add<Button>("Canvas/MiniMap/Button_show_map");
            gameUI.panels.miniMap = Go("Canvas/MiniMap");
            gameUI.panels.bigMap = Go("Canvas/BigMap");
            gameUI.panels.aim_descriptions = Go("Canvas/BigMap/Aim_descriptions");

            // the legend: a toggle and an icon for each marker
            var legend = Add<Map_manager>("Canvas/Legend_manager");
            // Each Legend entry gets a place, a radar marker, a toggle with its icon and a label.
            // Places go at x = 50·i − 100 and z 60: Hotel at −100, Pizzeria −50, Beach 0,
            // Real_estate 50 and Missions 100. The first three share their order with
            // Scenes.Buildings, whose panel refers to them by id_in_map 0 to 2.
            int n = Legend.Length;
            legend.ratar_targets = new Radar_target[n];
            legend.toggles = new Toggle[n];
            legend.icons = new Image[n];
            legend.localization_module = new Localization_module[n];
            for (int i = 0; i < n; i++)
            {
                var place = Go("Places/" + Legend[i]);
                place.transform.position = new Vector3(50 * i - 100, 0, 60);
                legend.ratar_targets[i] = Marker(place, "Radar_" + Legend[i]);
                string path = "Canvas/BigMap/Legend/" + Legend[i];
                var toggle = Add<Toggle>(path);
                // A copy is made on each pass because the for loop's i is one variable for the
                // whole loop. A lambda that captured i would see its final value, 5, on every
                // toggle.
                int id = i;
                // Take_id_toggle gets this toggle's index and ignores the new value; Change gets
                // the value itself.
                toggle.onValueChanged.AddListener(v => legend.Take_id_toggle(id));
                toggle.onValueChanged.AddListener(legend.Change);
                legend.toggles[i] = toggle;
                legend.icons[i] = Img(path + "/Icon");
                legend.localization_module[i] = Module("Map_" + Legend[i], Label(path + "/Text"));
            }
            legend.localization_module2 = Module("Map_legend", Label("Canvas/BigMap/Legend/Title"));
            // The buildings panel in Builder takes this manager as its scr_Map_manager.
            gameUI.scr_Map_manager = legend;
            // The big map, which holds the legend and the phone, starts hidden.
            Inactive("Canvas/BigMap");
        }

        static void Phone(GameUI gameUI, UI_element ui)
        {
            const string phone = "Canvas/BigMap/Phone";
            var p = gameUI.panels;
            p.playerControl = Go("Canvas/PlayerControl");
            p.button_get_in_vehicle = Go("Canvas/PlayerControl/Button_get_in_vehicle");
            // At start the player controls are shown, and the vehicle controls and tachometer are
            // hidden.
            p.vehicleControl = Inactive("Canvas/VehicleControl");
            p.tachometer = Inactive("Canvas/VehicleControl/Tachometer");
            gameUI.vehicleUI.speedText = Label("Canvas/VehicleControl/Tachometer/Speed");
            gameUI.vehicleUI.gearText = Label("Canvas/VehicleControl/Tachometer/Gear");
            gameUI.vehicleUI.tachometerNeedle = Img("Canvas/VehicleControl/Tachometer/Needle");
            gameUI.vehicleUI.barShiftGUI = Img("Canvas/VehicleControl/Tachometer/Shift");

            p.phone_icons = Anim(phone + "/Icons");
            // Of the phone panels, Licences, Works and SMS are made active here and hidden by the
            // steps that finish them (below, in Works and in Sms). The rest start hidden.
            p.phone_loop_load = Inactive(phone + "/Loop_load");
            p.phone_map = Inactive(phone + "/Map");
            p.phone_driving_licencies = Go(phone + "/Licences");
            p.phone_works = Go(phone + "/Works");
            p.phone_stats = Inactive(phone + "/Stats");
            p.phone_buildings = Inactive(phone + "/Buildings");
            p.phone_sms = Go(phone + "/SMS");
            p.phone_bank = Inactive(phone + "/Bank");
            p.phone_calls = Inactive(phone + "/Calls");
            p.text_phone_advise = Label(phone + "/Advise");

            // One label per tab, keyed "Phone_" + tab. "Call_needs_car" is added after them with
            // no text, so it sits at index 10 of gameUI.localization_modules.
            string[] tabs = { "Map", "Works", "Licences", "Stats", "Buildings", "SMS", "Bank", "Calls", "Store", "Rate" };
            var modules = new List<Localization_module>();
            foreach (var tab in tabs) modules.Add(Module("Phone_" + tab, Label(phone + "/Icons/" + tab + "/Text")));
            modules.Add(Module("Call_needs_car"));
            gameUI.localization_modules = modules.ToArray();

            // the licence card: the front lists the licences owned
            var d = ui.driving_licence_sources;
            // The card's front and back are separate panels under the same Animator.
            ui.anim_Driving_Licence = Anim(phone + "/Licences/Card");
            ui.panel_Driving_Licence_front = Add<RectTransform>(phone + "/Licences/Card/Front");
            ui.panel_Driving_Licence_back = Add<RectTransform>(phone + "/Licences/Card/Back");
            d.my_licences = Texts(phone + "/Licences/Card/Front/Licence_", 3);
            d.my_name = new[] { Label(phone + "/Licences/Card/Front/Name", "Alex") };
            d.my_first_name = new[] { Label(phone + "/Licences/Card/Front/First_name", "Smith") };
            d.image_icon = new[] { Img(phone + "/Licences/Card/Front/Photo") };
            // Each licence module drives two texts of the same index, one on the card's front and
            // one on the congratulation card: 0 moto, 1 car, 2 truck.
            Add<Text_localizator>(phone + "/Licences").localization_modules = new[]
            {
                Module("Licence_moto", d.my_licences[0], d.cong_licences[0]),
                Module("Licence_car", d.my_licences[1], d.cong_licences[1]),
                Module("Licence_truck", d.my_licences[2], d.cong_licences[2]),
            };
            // The licence panel is hidden once its localizator is in place.
            Inactive(phone + "/Licences");

            Works(gameUI, phone + "/Works");
            Stats(gameUI, phone + "/Stats");
            Sms(gameUI, phone);
            PhoneApps(gameUI, phone);
            gameUI.phone_work_info_source_demands.text_time_mobile = Label(phone + "/Time");
        }

        /// <summary>
        /// Builds the jobs list as a scroll view. It makes one row per entry of Jobs with that
        /// job's level demands, then eight shared demand panels that start hidden, and last hides
        /// the whole list.
        /// </summary>
        static void Works(GameUI gameUI, string works)
        {
            string content = works + "/Viewport/Content";
            var scroll = Add<ScrollRect>(works);
            scroll.content = Add<RectTransform>(content);
            var grid = Add<GridLayoutGroup>(content);
            // Each grid cell is 600 by 120, with a vertical gap of 10 and no gap across.
            grid.cellSize = new Vector2(600, 120);
            grid.spacing = new Vector2(0, 10);
            var title = Label(content + "/Title");

            // NewArray gives Jobs.Length elements, which the loop fills field by field, so each
            // element is an object already in place.
            gameUI.phone_work_info_elements = Serialization.NewArray<GameUI.Work_info_element>(Jobs.Length);
            for (int i = 0; i < Jobs.Length; i++)
            {
                var job = gameUI.phone_work_info_elements[i];
                string row = content + "/" + Jobs[i];
                // For "Builder" this gives the key "Job_Builder", the pref key "Builder" and a
                // sprite named "Builder".
                job.name_localize_key = "Job_" + Jobs[i];
                job.pprefs_key_job = Jobs[i];
                job.sprite_icon_work = Art(Jobs[i]);
                job.experiense_start = 100;
                job.experiense_multipler = 1.5f;
                job.source.panels_father = Go(row);
                job.source.fon_outline = Add<Outline>(row);
                job.source.image_arrow = Img(row + "/Button_Arrow/Image_Arrow");
                job.source.image_work_icon = Img(row + "/Icon/image_work_icon");
                job.source.text_work_name = Label(row + "/Icon/Text_works");
                job.source.text_work_lvl = Label(row + "/Line_fon/Text_lvl");
                job.source.text_work_progres = Label(row + "/Line_fon/Text_progress");
                job.source.image_cur_lvl = Img(row + "/Line_fon/Line_promotion");
                job.source.text_not_received = Label(row + "/Not_received");
                // Demands returns three levels for the job name. A name with no case there gets
                // three empty levels.
                job.lvl_demands = Demands(Jobs[i]);
            }

            var s = gameUI.phone_work_info_source_demands;
            // Eight demand panels, one per kind of requirement, each filled through the fields of
            // phone_work_info_source_demands below.
            string[] panels = { "Demands_name", "Demand_char", "Demand_char2", "Demand_licence", "Demand_work", "Demand_vehicle", "Demand_clothes", "Demand_clothes2" };
            gameUI.phone_work_info_panels_demands = new Transform[panels.Length];
            for (int i = 0; i < panels.Length; i++) gameUI.phone_work_info_panels_demands[i] = Inactive(content + "/" + panels[i]).transform;
            s.text_promo_needed = Label(content + "/Demands_name/text_promo_needed");
            s.image_promo_up = Img(content + "/Demands_name/image_promo_up");
            s.sprites_promo_up = new[] { Art("Promo_new"), Art("Promo_up") };
            s.text_characteristic_needed = Label(content + "/Demand_char/Line_fon/text_characteristic_needed");
            s.image_char_line_needed = Img(content + "/Demand_char/Line_fon/image_char_line_needed");
            s.text_characteristic_value_needed = Label(content + "/Demand_char/Line_fon/text_characteristic_value");
            s.text_characteristic2_needed = Label(content + "/Demand_char2/Line_fon/text_characteristic_needed");
            s.image_char2_line_needed = Img(content + "/Demand_char2/Line_fon/image_char_line_needed");
            s.text_characteristic2_value_needed = Label(content + "/Demand_char2/Line_fon/text_characteristic_value");
            s.text_licence_needed = Label(content + "/Demand_licence/Icon/text_licence_needed");
            s.image_licence_needed = Img(content + "/Demand_licence/Icon/image_licence_needed");
            s.text_work_lvl_needed = Label(content + "/Demand_work/Icon/text_work_lvl_needed");
            s.image_work_lvl_needed = Img(content + "/Demand_work/Icon/image_work_lvl_needed");
            s.text_vehicle_needed = Label(content + "/Demand_vehicle/Icon/text_vehicle_needed");
            s.image_vehicle_needed = Img(content + "/Demand_vehicle/Icon/image_vehicle_needed");
            s.text_clothes_needed = Label(content + "/Demand_clothes/Icon/text_clothes_needed");
            s.image_clothes_needed = Img(content + "/Demand_clothes/Icon/image_clothes_needed");
            s.text_clothes2_needed = Label(content + "/Demand_clothes2/Icon/text_clothes_needed");
            s.image_clothes2_needed = Img(content + "/Demand_clothes2/Icon/image_clothes_needed");
            // The list's title label, made at the top of the content, serves as text_works for the
            // demands.
            s.text_works = title;
            s.localization_modules = new[] { Module("Need_licence"), Module("Need_vehicle"), Module("Need_clothes"), Module("Promotion_needs"), Module("Works") };
            Inactive(works);
        }

        /// <summary>What each job asks before the next level, by the current level.</summary>
        static GameUI.Work_info_element.Lvl_demand[] Demands(string job)
        {
            // Every job gets three levels (0 to 2), each with all flags off, and the switch turns
            // on what each level asks. Builder, for example: level 0 wants Muscles 50 and hat3,
            // level 1 wants a car, and level 2 wants nothing.
            var d = Serialization.NewArray<GameUI.Work_info_element.Lvl_demand>(3);
            switch (job)
            {
                case "Pizza_delivery":
                    d[1].b_licence = true; d[1].pPrefs_key_licencies = "DrLicence0"; d[1].name_licence = "A";
                    // "Muscles" and "Fat" are the keys that the Characteristic on the camera and
                    // the Stats bars use.
                    d[2].b_char = true; d[2].pPrefs_key_char = "Muscles"; d[2].lk_name_char = "Stat_muscles"; d[2].f_need_char = 40;
                    break;
                case "Garbager":
                    // The work key is Pizza_delivery's pref key followed by "lvl", with level 1
                    // needed.
                    d[0].b_work_lvl = true; d[0].pPrefs_key_work = "Pizza_deliverylvl"; d[0].name_work = "Pizza delivery"; d[0].need_work_lvl = 1;
                    d[1].b_licence = true; d[1].pPrefs_key_licencies = "DrLicence2"; d[1].name_licence = "C";
                    break;
                case "Builder":
                    d[0].b_char = true; d[0].pPrefs_key_char = "Muscles"; d[0].lk_name_char = "Stat_muscles"; d[0].f_need_char = 50;
                    d[0].b_clothes = true; d[0].pPrefs_key_clothes = "hat3"; d[0].descrc_closes = "helmet"; d[0].name_clothes = "Hat 3";
                    d[1].b_vehicle = true; d[1].name_vehicle = "car";
                    break;
                case "Thief":
                    d[0].b_vehicle = true; d[0].name_vehicle = "car";
                    d[1].b_char2 = true; d[1].pPrefs_key_char2 = "Fat"; d[1].lk_name_char2 = "Stat_fat"; d[1].f_need_char2 = 10;
                    break;
            }
            return d;
        }

        /// <summary>
        /// One bar and one value label per key, with the same keys in the same order as the
        /// Characteristic's pprefs_keys.
        /// </summary>
        static void Stats(GameUI gameUI, string stats)
        {
            string[] keys = { "Muscles", "Fat" };
            gameUI.phone_stats_source = Serialization.NewArray<GameUI.Stats_info_source>(keys.Length);
            for (int i = 0; i < keys.Length; i++)
            {
                gameUI.phone_stats_source[i].pprefs_key = keys[i];
                gameUI.phone_stats_source[i].image_progres = Img(stats + "/" + keys[i] + "/Bar");
                gameUI.phone_stats_source[i].text_value = Label(stats + "/" + keys[i] + "/Value");
            }
        }

        /// <summary>
        /// Builds five hidden SMS rows keyed sms_0 to sms_4, with text keys SMS_text_0 to
        /// SMS_text_4 and sender keys taken from senders, so the first three share
        /// "SMS_sender_Friend".
        /// </summary>
        static void Sms(GameUI gameUI, string phone)
        {
            var app = Add<App_SMS>(phone + "/SMS");
            string[] senders = { "Friend", "Friend", "Friend", "Realtor", "Developer" };
            app.sms = new SMS[senders.Length];
            for (int i = 0; i < senders.Length; i++)
            {
                string row = phone + "/SMS/SMS_" + i;
                var sms = Add<SMS>(row);
                sms.key_loc_sender = "SMS_sender_" + senders[i];
                sms.key_loc_sms = "SMS_text_" + i;
                sms.text_sender = Label(row + "/Sender");
                sms.text_sms = Label(row + "/Text");
                sms.image_new = Img(row + "/New");
                sms.pprefs_key = "sms_" + i;
                Inactive(row);
                app.sms[i] = sms;
            }
            // Two new-message marks, one on the minimap's map button and one on the phone's SMS
            // icon, both hidden at start.
            app.go_new_sms_ident = new[] { Inactive("Canvas/MiniMap/Button_show_map/New_sms"), Inactive(phone + "/Icons/SMS/New") };
            gameUI.scr_App_SMS = app;
            // The app was made active by Phone's Go call and is hidden here, once its rows are
            // set.
            Inactive(phone + "/SMS");
        }

        /// <summary>
        /// Fills the Objectives_manager on the minimap: three needs that fall at speed 5, three aim
        /// slots, the aim catalogue by type, the dreams and two advice messages.
        /// </summary>
        static void Needs(GameUI gameUI)
        {
            const string root = "Canvas/MiniMap/Objectives";
            var o = Add<Objectives_manager>(root);
            gameUI.scr_Objectives_manager = o;
            o.isRemoving_needs = true;
            o.panel_congratulation = Go("Canvas/Congratulation");
            var n = o.needs;
            // The chained assignment sets all three speeds to 5.
            n.speed_hungry = n.speed_energy = n.speed_mood = 5;
            n.image_hungry = Img(root + "/Needs/Hungry");
            n.image_hungry_glow = Img(root + "/Needs/Hungry/Glow");
            n.anim_image_hungry_glow = Anim(root + "/Needs/Hungry/Glow");
            n.image_energy = Img(root + "/Needs/Energy");
            n.image_energy_glow = Img(root + "/Needs/Energy/Glow");
            n.anim_image_energy_glow = Anim(root + "/Needs/Energy/Glow");
            n.image_mood = Img(root + "/Needs/Mood");
            n.image_mood_glow = Img(root + "/Needs/Mood/Glow");
            n.anim_image_mood_glow = Anim(root + "/Needs/Mood/Glow");
            Add<AudioSource>(root + "/Needs/Mood/Glow");
            n.localization_modules = new[] { Module("Need_hungry", Label(root + "/Needs/Hungry/Text")), Module("Need_energy", Label(root + "/Needs/Energy/Text")), Module("Need_mood", Label(root + "/Needs/Mood/Text")) };

            // Three slots: the aim slots that GenerationAims fills, as noted where
            // Mission_manager_story is added.
            o.aim_sources = Serialization.NewArray<Objectives_manager.AIM_source>(3);
            for (int i = 0; i < 3; i++)
            {
                string slot = root + "/Aims/Aim_" + i;
                var s = o.aim_sources[i];
                s.image_aims = Img(slot + "/Icon");
                s.image_stars = Img(slot + "/Stars");
                s.image_lines = Img(slot + "/Lines");
                s.anim_effects = Anim(slot + "/Effects");
                Add<AudioSource>(slot + "/Effects");
                s.aim_description = Label(slot + "/Panel/Description");
            }

            // the aims by type: 0 career, 1 job, 2 food, 3 gym, 4 purchases, as the ids the game writes
            // to id_complete_aim name them ("0001" a promotion, "0204" the eating contest, "0401" a car)
            string[][] aims =
            {
                new[] { "Aim_take_job", "Aim_promotion", "Aim_sleep", "Aim_licence" },
                new[] { "Aim_any_job", "Aim_job_pizza", "Aim_job_garbage", "Aim_job_builder", "Aim_job_thief" },
                new[] { "Aim_food_0", "Aim_food_1", "Aim_food_2", "Aim_food_3", "Aim_food_4", "Aim_food_5" },
                new[] { "Aim_gym_0", "Aim_gym_1", "Aim_gym_2", "Aim_gym_3" },
                new[] { "Aim_buy_clothes", "Aim_buy_car", "Aim_buy_scooter", "Aim_buy_building", "Aim_buy_furniture" },
            };
            o.aim_types = Serialization.NewArray<Aims_type>(aims.Length);
            for (int t = 0; t < aims.Length; t++)
            {
                o.aim_types[t].aims = Serialization.NewArray<Aim>(aims[t].Length);
                for (int a = 0; a < aims[t].Length; a++)
                {
                    o.aim_types[t].aims[a].key_localization = aims[t][a];
                    o.aim_types[t].aims[a].sprite = Art(aims[t][a]);
                    // The mood reward grows by 0.05 per type: career 0.1, job 0.15, food 0.2, gym
                    // 0.25, purchases 0.3.
                    o.aim_types[t].aims[a].add_mood_value = 0.1f + 0.05f * t;
                }
            }

            string[] dreams = { "Dream_scooter", "Dream_car", "Dream_home", "Dream_villa" };
            // costs pairs with dreams by index; a shorter costs array would throw at costs[i].
            int[] costs = { 1000, 5000, 20000, 100000 };
            var dm = o.dream_manager;
            dm.image_dream = Img(root + "/Dream/Image");
            dm.text_description = Label(root + "/Dream/Panel/Description");
            dm.dreams = Serialization.NewArray<Dream>(dreams.Length);
            for (int i = 0; i < dreams.Length; i++)
            {
                dm.dreams[i].name = dreams[i];
                dm.dreams[i].localization = Module(dreams[i]);
                dm.dreams[i].sprite = Art(dreams[i]);
                dm.dreams[i].cost = costs[i];
            }

            // Two advice keys, with two message sources to match.
            o.message_manager.key_localize_message_text = new[] { "Advice_hungry", "Advice_energy" };
            o.message_manager.message_sources = Serialization.NewArray<Mission_Message.Message_source>(2);
        }
    }
}
