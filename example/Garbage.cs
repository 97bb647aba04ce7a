// The garbage truck job: the depot west of the places (its ground and the gate whose
// trigger starts a shift), the job prefab Prefabs/Missions/Garbage_job (six bins, each with the
// place the truck parks on and a container the player drags, the dump, the timer, parking and
// failed panels) and the truck Prefabs/Vehicles/Player_cars/Garbage_car with the load zone behind
// it. The parking places are colliders on the parking layer, which the wheels' rays (and the
// container's) look for. The bins' zones (Take_Message with the bin's id) and the failed panel's
// buttons (Button_click 0 or 1) are scene data.
using System.Reflection;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The layer of the parking places, which Parking's rays look for.</summary>
        public const int ParkingLayer = 8;
        /// <summary>Where the truck waits at the start of a shift, and the bins' parking places.</summary>
        public static readonly Vector3 TruckStart = new Vector3(-100, 0, 40);
        public static readonly Vector3[] GarbageBins =
        {
            new Vector3(-130, 0, 60), new Vector3(-70, 0, 60), new Vector3(-130, 0, 90),
            new Vector3(-70, 0, 90), new Vector3(-130, 0, 120), new Vector3(-70, 0, 120),
        };
        public static readonly Vector3 GarbageDump = new Vector3(-100, 0, 145);

        static void GarbageTruck()
        {
            Go("Player", typeof(ThirdPersonCharacter));
            var ground = Add<BoxCollider>("Depot/Ground");
            ground.transform.position = new Vector3(-100, 0, 75);
            ground.center = new Vector3(0, -0.5f, 0);
            ground.size = new Vector3(100, 1, 160);
            var gate = Add<Load_Garbage_mission>("Depot/Gate");
            gate.transform.position = new Vector3(-100, 0, 30);
            Add<BoxCollider>("Depot/Gate").isTrigger = true;
            gate.reaction_tags = new[] { "Player" };
            gate.name_mission_prefab = "Garbage_job";
            Lines(gate.message_manager, "Garbage_depot", 1);
            Marker(gate.gameObject, "Radar_depot");

            GarbageTruckPrefab();
            const string root = "Resources/Garbage_job";
            var job = Prefab("Garbage_job").AddComponent<Garbage_car>();
            Resources.Register("Prefabs/Missions/Garbage_job", job.gameObject);
            job.car_finish_point = Point(root + "/Car_finish_point", TruckStart.x, 0, TruckStart.z);
            job.player_finish_point = Point(root + "/Player_finish_point", TruckStart.x - 4, 0, TruckStart.z - 4);
            Inspector(job, "car_ray_points", new Transform[4]);
            job.car_enter_triggers = new GameObject[2];
            Inspector(job, "layer_mask", (LayerMask)1);

            var points = Serialization.NewArray<Garbage_car.Garbage_work_point>(GarbageBins.Length);
            for (int i = 0; i < points.Length; i++)
            {
                string point = root + "/Points/point_" + i;
                Point(point, GarbageBins[i].x, 0, GarbageBins[i].z);
                var place = ParkingPlace(point + "/Parking", new Vector3(3, 0.2f, 8));
                Go(point + "/Parking/pointer");
                place.SetActive(false);
                points[i].parking_place = place;
                points[i].container = GarbageContainer(point + "/Garbage_container");
                points[i].container.localPosition = new Vector3(3.5f, 0, 0);
                points[i].pos_container = GarbageBins[i] + points[i].container.localPosition;
                points[i].rot_container = Quaternion.identity;
                points[i].radar_target = Marker(points[i].container.gameObject, "Radar_garbage", false);
                points[i].garbage = Go(point + "/Garbage_container/Garbage");
            }
            Inspector(job, "garbage_work_point", points);

            job.dump_parking_place = ParkingPlace(root + "/Dump", new Vector3(6, 0.2f, 10));
            job.dump_parking_place.transform.localPosition = GarbageDump;
            job.radar_target_parking = Marker(job.dump_parking_place, "Radar_dump", false);

            // the timer panel, moved into the HUD while the shift runs
            Add<RectTransform>(root + "/Timer");
            job.anim_timer_panel = Anim(root + "/Timer");
            var timer = Inspector<Timer_manager>(job, "time_manager");
            timer.time_line = Img(root + "/Timer/Line/Fill");
            timer.text_timer = Label(root + "/Timer/Text");
            Inspector(job, "text_cur_money", Label(root + "/Timer/Money"));
            Inspector(job, "image_load", Img(root + "/Timer/Load/Fill"));
            job.anim_text_add_timer = Inactive(Anim(root + "/Timer/Add_time"));
            Label(root + "/Timer/Add_time");
            job.anim_text_add_money = Inactive(Anim(root + "/Timer/Add_money"));
            Label(root + "/Timer/Add_money");
            Inactive(root + "/Timer");
            job.localization_module = new[] { Module("Garbage_earned") };

            ParkingPanel(Inspector<Parking>(job, "parking"), root + "/Panel_parking");

            // the failed panel: its buttons are Button_click 1 (again) and 0 (end)
            Add<RectTransform>(root + "/Failed");
            job.anim_Exam_failed = Anim(root + "/Failed");
            Add<Text_localizator>(root + "/Failed").localization_modules = new[]
            {
                Module("Garbage_failed", Label(root + "/Failed/Title")),
                Module("Garbage_again", Label(root + "/Failed/Button_again/Text")),
                Module("Garbage_end", Label(root + "/Failed/Button_end/Text")),
            };
            Inactive(root + "/Failed");
            Lines(Inspector<Mission_Message>(job, "message_manager"), "Garbage", 7);
        }

        /// <summary>The truck: its doors, the wheels the parking rays start from, and the load zone
        /// behind it (hidden until a container is on the way).</summary>
        static void GarbageTruckPrefab()
        {
            const string path = "Resources/Garbage_car";
            var truck = Prefab("Garbage_car", typeof(CarComponents), typeof(VehicleControl), typeof(Rigidbody), typeof(BoxCollider));
            truck.tag = "Vehicle";
            truck.GetComponent<BoxCollider>().center = new Vector3(0, 1.5f, 0);
            truck.GetComponent<BoxCollider>().size = new Vector3(2.5f, 3, 8);
            var parts = truck.GetComponent<CarComponents>();
            parts.getIn_trigger = Go(path + "/GetIn_trigger").transform;
            parts.handleTrigger = Point(path + "/Handle_left", -1.3f, 1, 2.5f);
            parts.handleTrigger_right = Point(path + "/Handle_right", 1.3f, 1, 2.5f);
            parts.fuel_data.fuel_pp_key = "fuel_Garbage_car";
            foreach (var wheel in new[] { ("FR", 0.9f, 2.2f), ("FL", -0.9f, 2.2f), ("BR", 0.9f, -2.2f), ("BL", -0.9f, -2.2f) })
                Point(path + "/Wheels/Whell_lod_" + wheel.Item1, wheel.Item2, 0.4f, wheel.Item3);
            Add<MeshRenderer>(path + "/Parking_place");
            ParkingPlace(path + "/Parking_place", new Vector3(2, 0.2f, 2)).transform.localPosition = new Vector3(0, 0.1f, -6);
            Marker(truck, "Radar_truck", false);
            Resources.Register("Prefabs/Vehicles/Player_cars/Garbage_car", truck);
        }

        /// <summary>A parking place: a flat box on the parking layer, its top 0.1 above its centre.</summary>
        static GameObject ParkingPlace(string path, Vector3 size)
        {
            var place = Add<BoxCollider>(path);
            place.size = size;
            place.gameObject.layer = ParkingLayer;
            return place.gameObject;
        }

        /// <summary>A parking check's rays (on the parking layer) and its panel: how many rays hit,
        /// then the 3 s hold.</summary>
        static void ParkingPanel(Parking parking, string panel)
        {
            parking.layerMask = 1 << ParkingLayer;
            parking.panel_parking = Add<RectTransform>(panel).gameObject;
            parking.anim = Anim(panel, "Null");
            parking.image_parking = Img(panel + "/Parking/Fill");
            parking.image_parking_hold = Img(panel + "/Hold/Fill");
            parking.text_hold = Label(panel + "/Text");
        }

        /// <summary>A container on wheels: the player takes it by the side he stands at (the
        /// poses' ids) and drags it; its four corners' rays find the truck's load zone.</summary>
        static Transform GarbageContainer(string path)
        {
            var container = Go(path, typeof(Rigidbody), typeof(AimPoser));
            var body = Add<BoxCollider>(path);
            body.center = new Vector3(0, 0.6f, 0);
            body.size = new Vector3(1, 1.2f, 1);
            for (int i = 0; i < 4; i++) Point(path + "/Ray_point_" + i, i % 2 == 0 ? -0.5f : 0.5f, 0.3f, i < 2 ? 0.5f : -0.5f);
            var pull = container.AddComponent<Pull_up_object>();
            pull.turn_m_speed_pull = 120;
            pull.turn_s_speed_pull = 60;
            pull.pos_directional_sources = Serialization.NewArray<Pull_up_object.Pos_directional_source>(2);
            var poses = Serialization.NewArray<AimPoser.Pose>(2);
            for (int side = 0; side < 2; side++)
            {
                float z = side == 0 ? 1 : -1;
                string handle = path + "/Side_" + side;
                var stand = Point(handle, 0, 0, 1.2f * z);
                stand.localRotation = Quaternion.Euler(0, side == 0 ? 180 : 0, 0);
                pull.pos_directional_sources[side].pos_direction = stand;
                pull.pos_directional_sources[side].hand_pos = new[] { Point(handle + "/Hand_L", -0.4f, 1, 0.7f), Point(handle + "/Hand_R", 0.4f, 1, 0.7f) };
                poses[side].direction = new Vector3(0, 0, z);
                poses[side].id_pose = side;
            }
            container.GetComponent<AimPoser>().poses = poses;
            return container.transform;
        }

        /// <summary>A private field the inspector shows ([SerializeField]): its value, or set to one.</summary>
        static T Inspector<T>(Component c, string field) { return (T)Field(c, field).GetValue(c); }
        static void Inspector(Component c, string field, object value) { Field(c, field).SetValue(c, value); }
        static FieldInfo Field(Component c, string field) { return c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public); }
    }
}
