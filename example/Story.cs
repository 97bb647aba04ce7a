// The story's scene data: the city's doors into the rooms, the rooms, the taxi, and the story
// mission prefabs Mission_manager_story loads (Mission_0, Mission_1).
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The city's doors in UI_element.warps, by the index the missions use.</summary>
        public static readonly string[] Doors = { "Pizzeria", "Hotel", "Dealer", "Driving_school", "Home", "Dress_shop" };

        /// <summary>
        /// Builds the story in order: the doors and their radar markers, then the rooms, the taxi,
        /// both story missions and the tutorials, which reuse the same UI element.
        /// </summary>
        static void Story(UI_element ui)
        {
            // warps has one slot per name in Doors, so a door's index in Doors is also its index
            // in warps.
            ui.warps = new Radar_target[Doors.Length];
            for (int i = 0; i < Doors.Length; i++)
            {
                var door = Door("Warps/" + Doors[i], Doors[i]);
                // Doors are spaced 30 apart on x along z = -30: Pizzeria (i = 0) sits at x = -45,
                // Dress_shop (i = 5) at x = 30 * 5 - 45 = 105.
                door.transform.position = new Vector3(30 * i - 45, 0, -30);
                ui.warps[i] = Marker(door, "Radar_door");
            }
            Go("Canvas/PlayerControl/Joystick (Movement)");
            Room("Driving_school", DrivingSchool);
            Room("Pizzeria", room =>
            {
                var pizzeria = Add<Pizzeria>(room);
                // The pizza point sits at local (0, 1, 3) under the room.
                pizzeria.pizza_point = Go(room + "/Pizza_point").transform;
                pizzeria.pizza_point.localPosition = new Vector3(0, 1, 3);
                // 1 the job's pointer (Take_message "Start_mission"), 2 the way out
                pizzeria.pointers = new[] { Go(room + "/Pointer_counter"), Go(room + "/Pointer_job"), Go(room + "/WarpPoint") };
                pizzeria.name_mission_prefab = "Pizza_delivery";
                // One line only, keyed "Pizzeria_0".
                Lines(pizzeria.message_manager, "Pizzeria", 1);
            });
            Taxi();
            StoryMission0();
            StoryMission1();
            // Tutorials comes last and takes the UI element that already holds the doors' warps.
            Tutorials(ui);
        }

        /// <summary>A door: walking in takes the player to the room of that name (empty: back through Point2).</summary>
        static GameObject Door(string path, string room)
        {
            var door = Go(path, typeof(BoxCollider));
            // A trigger collider lets the player walk into the door instead of bumping into it.
            door.GetComponent<BoxCollider>().isTrigger = true;
            Add<MeshRenderer>(path + "/Enter_Circle");
            var warp = door.AddComponent<Warp_Room>();
            warp.WarpName = room;
            warp.isWarp = true;
            return door;
        }

        /// <summary>A room prefab under Prefabs/Rooms, with its way out.</summary>
        static void Room(string name, System.Action<string> fill)
        {
            var room = Prefab(name);
            // The room prefab is registered under Prefabs/Rooms, but its children are then reached
            // through the "Resources/" path.
            Resources.Register("Prefabs/Rooms/" + name, room);
            string path = "Resources/" + name;
            // The way out is built before fill runs, so a fill that asks for room + "/WarpPoint"
            // gets this door. The pizzeria's third pointer does that. The door sits 5 units behind
            // the room's origin.
            Door(path + "/WarpPoint", "").transform.localPosition = new Vector3(0, 0, -5);
            // fill receives the room's path, not the prefab, so everything it adds is placed under
            // that path.
            fill(path);
        }

        static void Taxi()
        {
            var taxi = Prefab("car_5", typeof(RCCCarControllerV2), typeof(Rigidbody), typeof(BoxCollider));
            // The taxi is registered among the player cars under its prefab name car_5. Its fuel
            // key below uses the same name.
            Resources.Register("Prefabs/Vehicles/Player_cars/car_5", taxi);
            var parts = taxi.AddComponent<CarComponents>();
            parts.getIn_trigger = Go("Resources/car_5/GetIn_trigger").transform;
            parts.handleTrigger = Go("Resources/car_5/Handle_left").transform;
            parts.handleTrigger_right = Go("Resources/car_5/Handle_right").transform;
            parts.fuel_data.fuel_pp_key = "fuel_car_5";
            Marker(taxi, "Radar_taxi");
        }

        /// <summary>A mission's messages: a localized line each, spoken (talk) or shown (banner).</summary>
        static void Lines(Mission_Message m, string mission, int count)
        {
            m.key_localize_message_text = new string[count];
            // Both arrays have count entries, one message source per localized line.
            m.message_sources = Serialization.NewArray<Mission_Message.Message_source>(count);
            // Keys are the mission name plus the index. For example, Lines(m, "Mission_0", 11)
            // gives Mission_0_0 through Mission_0_10.
            for (int i = 0; i < count; i++) m.key_localize_message_text[i] = mission + "_" + i;
        }

        /// <summary>A cut-scene camera: its points and what it looks at.</summary>
        static Mission_Cameras.Mission_Camera Shot(string path, Transform target, params Vector3[] points)
        {
            // A single camera entry is taken from a one-element array.
            var shot = Serialization.NewArray<Mission_Cameras.Mission_Camera>(1)[0];
            shot.transforms = new Transform[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                // Each point is a child named by its index. A shot at Camera_1 with two points
                // gets Camera_1/0 and Camera_1/1.
                shot.transforms[i] = Go(path + "/" + i).transform;
                shot.transforms[i].localPosition = points[i];
            }
            shot.target = target;
            // Every shot gets the same speed 2 and close distance 0.5.
            shot.speed_camera = 2;
            shot.close_dist = 0.5f;
            return shot;
        }

        static void StoryMission0()
        {
            const string root = "Resources/Mission_0";
            var mission = Prefab("Mission_0").AddComponent<Mission_0>();
            Resources.Register("Prefabs/Missions/Mission_0", mission.gameObject);
            mission.anim_friend = Add<Animator>(root + "/Friend");
            mission.anim_friend.transform.localPosition = new Vector3(0, 0, 2);
            // Position 0 is the player's start, left at its default place. Position 1 is the taxi
            // stop.
            mission.positions = new[] { Go(root + "/Player_start").transform, Go(root + "/Taxi_stop").transform };
            // The taxi stop is placed at (40, 0, -25).
            mission.positions[1].localPosition = new Vector3(40, 0, -25);
            mission.taxi_point = Go(root + "/Taxi_point").transform;
            mission.taxi_point.localPosition = new Vector3(5, 0, 0);
            var friend = mission.anim_friend.transform;
            mission.camera_manager.cameras = new[]
            {
                Shot(root + "/Camera_0", friend, new Vector3(2, 2, 5)),
                Shot(root + "/Camera_1", friend, new Vector3(-2, 2, 5), new Vector3(-3, 3, 0)),
            };
            Lines(mission.message_manager, "Mission_0", 11);
        }

        static void StoryMission1()
        {
            const string root = "Resources/Mission_1";
            var mission = Prefab("Mission_1").AddComponent<Mission_1>();
            Resources.Register("Prefabs/Missions/Mission_1", mission.gameObject);
            var friend = Go(root + "/Friend", typeof(Animator), typeof(Rigidbody));
            // The friend starts at (-45, 0, -25), 5 units in front of the Pizzeria door at (-45,
            // 0, -30).
            friend.transform.localPosition = new Vector3(-45, 0, -25);
            mission.friend = friend.AddComponent<Simple_Movement_AI>();
            mission.friend.anim = friend.GetComponent<Animator>();
            mission.friend.target_move = Go(root + "/Pizzeria_entrance").transform;
            // The entrance target at (-45, 0, -31) is one unit past the door's z.
            mission.friend.target_move.localPosition = new Vector3(-45, 0, -31);
            var hands = friend.AddComponent<IK_Manager_AI>();
            hands.pick_Up_Point = Go(root + "/Friend/Hands").transform;
            mission.pizzeria_source = Go(root + "/Pizzeria_source").transform;
            // Counter and Door are children of Pizzeria_source, so their local positions are
            // relative to it.
            mission.positions = new[] { Go(root + "/Taxi_stop").transform, Go(root + "/Pizzeria_source/Counter").transform, Go(root + "/Pizzeria_source/Door").transform };
            mission.positions[0].localPosition = new Vector3(-40, 0, -20);
            mission.positions[1].localPosition = new Vector3(0, 0, 3);
            mission.positions[2].localPosition = new Vector3(0, 0, -4);
            mission.pointers = new[] { Inactive(root + "/Pointer_taxi") };
            mission.taxi_point = Go(root + "/Taxi_point").transform;
            mission.taxi_point.localPosition = new Vector3(0, 0, 5);
            // The positions must be set before the cameras, because Camera_2 looks at
            // positions[0], the taxi stop.
            mission.camera_manager.cameras = new[]
            {
                Shot(root + "/Camera_0", friend.transform, new Vector3(-42, 2, -22)),
                Shot(root + "/Pizzeria_source/Camera_1", friend.transform, new Vector3(2, 2, 0)),
                Shot(root + "/Pizzeria_source/Camera_2", mission.positions[0], new Vector3(0, 3, -6)),
            };
            // Ten lines, keyed Mission_1_0 through Mission_1_9.
            Lines(mission.message_manager, "Mission_1", 10);
        }
    }
}
