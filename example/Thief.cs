// The thief's job: the dealer's room (Prefabs/Rooms/Dealer) with the dealer, the job's
// pointer, the practice door's lock, the alarm room of the code tutorial and the loader's panel;
// the tutorial burglary (Tuttorial_steal) and the burglary (Steal_mission) with the houses' doors;
// the houses (Prefabs/Rooms_Stealing/House_N) with their way out, a locked inner door and the
// things to steal; the lock mini-game; the player's cars' seats, handles, points and trunk. The
// job's pointer (Take_message "Start_mission"), the tutorial's triggers and the mini-game's
// animation events (Event_anim 1 at the end of its intro, 2 at the end of its closing) are scene
// data.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The houses' doors in the city, by their id_warp.</summary>
        public static readonly Vector3[] Houses = { new Vector3(-130, 0, 0), new Vector3(-130, 0, 30) };

        static void Thief()
        {
            Add<Head_track>("Player");
            var doors = new[] { Add<AudioSource>("Player/Car_door_open"), Add<AudioSource>("Player/Car_door_close") };
            foreach (var door in doors) door.clip = new AudioClip { name = door.name };
            Go("Player").GetComponent<DriveVehicle>().aSources_car = doors;
            foreach (var name in Vehicles) if (Go("Resources/" + name).GetComponent<CarComponents>()) CarParts("Resources/" + name);
            // the dealer's car waits outside his door
            Point("Warps/Dealer/Vehicle_pos", 5, 0, -6);
            var game = LockGame();
            Room("Dealer", room => DealerRoom(room, game));
            for (int i = 0; i < Houses.Length; i++) House("House_" + i, game);
            TutorialSteal();
            var mission = StoryPrefab<Mission_stealing>("Steal_mission");
            mission.warp_houses = new Warp_Room_stealing[Houses.Length];
            for (int i = 0; i < Houses.Length; i++) mission.warp_houses[i] = HouseDoor("Resources/Steal_mission/House_door_" + i, i);
            mission.point_finish = Marker(Go("Resources/Steal_mission/Finish"), "Radar_finish").transform;
            mission.point_finish.localPosition = new Vector3(22, 0, -42);
            mission.red_arrow = Inactive(Add<Look_at>("Resources/Steal_mission/Red_arrow"));
            mission.red_arrow.Height_offset = 2;
            Lines(mission.message_manager, "Steal_mission", 6);
            Police();
        }

        /// <summary>A car's seats and door handles, the points round it (0-3 the corners from the
        /// left front, 4 and 5 the doors), its rigidbody, and the trunk the loot rides in.</summary>
        static void CarParts(string car)
        {
            var parts = Go(car, typeof(Rigidbody)).GetComponent<CarComponents>();
            parts.handleTrigger.localPosition = new Vector3(-1.2f, 0, 0.3f);
            parts.handleTrigger_right.localPosition = new Vector3(1.2f, 0, 0.3f);
            parts.sitPoint = Point(car + "/Sit_left", -0.4f, 0.4f, 0.3f);
            parts.sitPoint_right = Point(car + "/Sit_right", 0.4f, 0.4f, 0.3f);
            float[] x = { -1.5f, 1.5f, 1.5f, -1.5f, -1.5f, 1.5f }, z = { 2.5f, 2.5f, -2.5f, -2.5f, 0.3f, 0.3f };
            parts.path_points = new Transform[x.Length];
            for (int i = 0; i < x.Length; i++) parts.path_points[i] = Point(car + "/Path_" + i, x[i], 0, z[i]);

            // the trunk takes the loot and gives nothing back; its counter hangs over it
            Point(car + "/Trunk", 0, 0.5f, -2.3f);
            var stock = Add<Obj_stock>(car + "/Trunk/Stock");
            stock.tag = "Stock";
            stock.type = Type_pick_Obj.Steal;
            stock.isPickable = false;
            stock.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            stock.Stock_obj = new Transform[6];
            for (int i = 0; i < stock.Stock_obj.Length; i++) stock.Stock_obj[i] = Inactive(car + "/Trunk/Stock/Slot_" + i).transform;
            stock.collection = Serialization.NewArray<Obj_stock.Obj_collection>(1);
            stock.collection[0].type = Type_pick_Obj.Steal;
            stock.collection[0].obj = new Transform[stock.Stock_obj.Length];
            stock.text_count = Label(car + "/Trunk/Stock/Panel/Text");
        }

        /// <summary>The lock mini-game: five pins, each in its holder, the key, the sounds (0 a pin
        /// set, 1 a pin lost, 2 the pin on the line, 3 the lock open, 4 the picking), the panel.</summary>
        static GameObject LockGame()
        {
            const string root = "Resources/Breaking_lock";
            var game = Prefab("Breaking_lock", typeof(Animator)).AddComponent<Breaking_lock>();
            game.anim_unlock_key = Anim(root + "/Key");
            game.aSources = new AudioSource[5];
            for (int i = 0; i < game.aSources.Length; i++) game.aSources[i] = Add<AudioSource>(root + "/Sound_" + i);
            game.locks = Serialization.NewArray<Locks>(5);
            for (int i = 0; i < game.locks.Length; i++)
            {
                string pin = root + "/Lock/Pin_" + i;
                Point(pin, 1.5f * i - 3, 0, 0);
                game.locks[i].skin_lock = Add<SkinnedMeshRenderer>(pin + "/Pin");
                game.locks[i].skin_lock.materials = new[] { new Material(Shader.Find("Standard")) { name = "Pin" } };
                game.locks[i].spring = Go(pin + "/Spring").transform;
            }
            game.panel_UI_breking_lock = Add<RectTransform>(root + "/Panel");
            game.text_message = Label(root + "/Panel/Message");
            game.tuttorial_canvas = Inactive(root + "/Panel/Tutorial");
            game.localization_module = Module("Lock_title", Label(root + "/Panel/Title"));
            game.localization_modules = new[] { Module("Lock_set"), Module("Lock_near"), Module("Lock_far") };
            Inactive(root + "/Panel");
            return game.gameObject;
        }

        /// <summary>A lock's trigger: walking in opens the mini-game.</summary>
        static Ray_trigger_breaking_lock Lock(string path, GameObject game, bool tutorial = false)
        {
            Add<BoxCollider>(path).isTrigger = true;
            var trigger = Add<Ray_trigger_breaking_lock>(path);
            trigger.prefab_breaking_lock = game;
            trigger.isTuttorial = tutorial;
            return trigger;
        }

        static void DealerRoom(string room, GameObject game)
        {
            var loader = Add<Load_Steal_mission>(room);
            loader.name_mission_prefab = "Steal_mission";
            loader.scr_Warp_Room = Go(room + "/WarpPoint").GetComponent<Warp_Room>();
            loader.pointer_mission = Point(room + "/Pointer_job", 0, 0, 3).gameObject;

            // the panel the loader puts into the HUD: the loot's amount and money, the noise, the action
            string panel = room + "/Steal_panel";
            loader.panel_UI = Add<RectTransform>(panel);
            loader.text_amount = Label(panel + "/Amount");
            loader.text_money = Label(panel + "/Money");
            loader.anim_add_money = Anim(panel + "/Money");
            loader._noise_line = Img(panel + "/Noise/Line");
            loader._text_message = Label(panel + "/Message");
            loader._button_action_stealing = Add<Button>(panel + "/Button_action");
            Add<Text_localizator>(panel).localization_modules = new[] { Module("Steal_noise", Label(panel + "/Noise/Text")), Module("Steal_hand_over", Label(panel + "/Button_action/Text")) };

            // the dealer: he walks, carries, gets into cars and looks at the player
            string d = room + "/Dealer";
            var dealer = Go(d, typeof(Animator), typeof(Rigidbody), typeof(CapsuleCollider));
            dealer.transform.localPosition = new Vector3(0, 0, 4);
            dealer.transform.localRotation = Quaternion.Euler(0, 180, 0);
            loader.dealer = dealer.GetComponent<Animator>();
            var walker = dealer.AddComponent<Simple_Movement_AI>();
            walker.anim = loader.dealer;
            walker.enabled = false;
            dealer.AddComponent<IK_Manager_AI>().pick_Up_Point = Go(d + "/Hands").transform;
            dealer.AddComponent<Random_Human>().pos_Head = Go(d + "/Head").transform;
            dealer.AddComponent<Car_sit_AI>().enabled = false;
            dealer.AddComponent<Head_track>();
            loader.camera_manager.cameras = new[] { Shot(room + "/Camera_0", dealer.transform, new Vector3(3, 2, 0), new Vector3(2, 2, 1)) };
            Lines(loader.message_manager, "Load_Steal_mission", 7);

            // level 0: the practice door, shown at the briefing
            loader.head_ray_trigger_door = Inactive(room + "/Tutorial_door");
            loader.head_ray_trigger_door.transform.localPosition = new Vector3(-4, 0, 2);
            loader.tutorial_dor = Lock(room + "/Tutorial_door/Ray_trigger", game).gameObject;

            // level 2: the alarm room, its door's lock and the alarm's panel
            const string alarm = "/Alarm_room";
            Point(room + alarm, 4, 0, 2);
            var code = Add<Tuttorial_signalling_code>(room + alarm);
            code.enabled = false;
            code.door = Lock(room + alarm + "/Door/Ray_trigger", game).gameObject;
            code.signalling = Lock(room + alarm + "/Alarm/Ray_trigger", game, true);
            code.camera_manager.cameras = new[] { Shot(room + alarm + "/Camera_0", code.signalling.transform, new Vector3(0, 2, -3)) };
            Lines(code.message_manager, "Tuttorial_signalling_code", 11);
            loader.tuttorial_signalling = Go(room + alarm + "/Alarm");
            loader.scr_Tuttorial_signalling_code = code;
        }

        /// <summary>A house's door in the city: walking in loads the house 1000 units above it.</summary>
        static Warp_Room_stealing HouseDoor(string path, int id)
        {
            var door = StealDoor(path, "House_" + id);
            door.id_warp = id;
            door.transform.localPosition = Houses[id];
            door.cop_points = new[] { Point(path + "/Cop_0", 6, 0, -8), Point(path + "/Cop_1", -6, 0, -8) };
            door.gameObject.SetActive(false);
            return door;
        }

        static Warp_Room_stealing StealDoor(string path, string house)
        {
            Add<BoxCollider>(path).isTrigger = true;
            Add<MeshRenderer>(path + "/Enter_Circle");
            var door = Add<Warp_Room_stealing>(path);
            door.WarpName = house;
            door.isWarp = true;
            return door;
        }

        /// <summary>A house: its way out, the lock of its inner door, and six things to steal.</summary>
        static void House(string name, GameObject game)
        {
            Resources.Register("Prefabs/Rooms_Stealing/" + name, Prefab(name));
            string root = "Resources/" + name;
            StealDoor(root + "/WarpPoint", "").transform.localPosition = new Vector3(0, 0, -5);
            Point(root + "/Wall_door_trigger_tuttorial", 0, 0, 2);
            Lock(root + "/Wall_door_trigger_tuttorial/Ray_trigger", game);
            for (int i = 0; i < 6; i++)
            {
                var loot = Go(root + "/Loot_" + i, typeof(Rigidbody));
                loot.transform.localPosition = new Vector3(2 * (i % 3) - 2, 0.5f, 5 + 2 * (i / 3));
                loot.tag = "Pick_up";
                loot.AddComponent<BoxCollider>().isTrigger = true;
                loot.AddComponent<Pick_up_object>().type = Type_pick_Obj.Steal;
            }
        }

        /// <summary>The tutorial burglary at the origin: its way points (in the city and in the
        /// house of House_0), the house's door, the dealer's loot, the arrows and the four shots.</summary>
        static void TutorialSteal()
        {
            const string root = "Resources/Tuttorial_steal";
            var tutorial = StoryPrefab<Tuttorial_steal>("Tuttorial_steal");
            tutorial.money = 300;
            var h = Houses[0];
            var inside = h + new Vector3(0, 1000, 0);
            Vector3[] points =
            {
                new Vector3(17, 0, -33), new Vector3(22.5f, 0, -35.7f), h + new Vector3(6, 0, -4), h + new Vector3(2, 0, -1.5f),
                inside + new Vector3(1, 0, -4), inside + new Vector3(0, 0, 1), inside + new Vector3(-1, 0, 4), inside + new Vector3(0, 0, 3.5f),
                inside + new Vector3(-2, 0, 6), inside + new Vector3(2, 0, 6), inside + new Vector3(-2, 0, 7), inside + new Vector3(0, 0, -5),
                h + new Vector3(5, 0, -3), h + new Vector3(3, 0, -2), h + new Vector3(5, 0, -6), h + new Vector3(7, 0, -5),
                h + new Vector3(3.5f, 0, -6), h + new Vector3(1, 0, -1), new Vector3(22, 0, -42), new Vector3(20, 0, -44),
            };
            tutorial.ai_way_points = new Transform[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                tutorial.ai_way_points[i] = Go(root + "/Way_point_" + i).transform;
                tutorial.ai_way_points[i].localPosition = points[i];
            }
            // 2 the stop at the house and 18 the dealer's, on the radar; 11 and 17 pointers
            foreach (int i in new[] { 2, 11, 17, 18 }) tutorial.ai_way_points[i].gameObject.SetActive(false);
            Marker(tutorial.ai_way_points[2].gameObject, "Radar_house");
            Marker(tutorial.ai_way_points[18].gameObject, "Radar_finish");
            tutorial.warp_house = HouseDoor(root + "/House_door", 0);
            tutorial.home_clamp_collider = Go(root + "/Home_clamp_collider", typeof(BoxCollider)).transform;
            tutorial.steal_obj_dealer = Go(root + "/Dealer_loot");
            tutorial.steal_obj_dealer.AddComponent<Pick_up_object>().type = Type_pick_Obj.Steal;
            tutorial.red_arrow = Inactive(Add<Look_at>(root + "/Red_arrow"));
            tutorial.red_arrow.Height_offset = 2;
            tutorial.cameras_steal_shop = Go(root + "/Cameras_steal_shop").transform;
            tutorial.out_shop = Go(root + "/Out_shop").transform;
            var wp = tutorial.ai_way_points;
            tutorial.camera_manager.cameras = new[]
            {
                Shot(root + "/Cameras_steal_shop/Camera_0", null, new Vector3(2, 2, 1)),
                Shot(root + "/Camera_1", wp[1], new Vector3(14, 3, -40), new Vector3(26, 3, -40)),
                Shot(root + "/Camera_2", wp[12], h + new Vector3(8, 3, -9)),
                Shot(root + "/Camera_3", wp[19], new Vector3(24, 2, -47)),
            };
            Lines(tutorial.message_manager, "Tuttorial_steal", 14);
        }
    }
}
