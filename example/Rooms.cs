// The doors' scene data: the beds of the hotel and of the home, the home room, the points
// outside the doors that the sleeping camera flies along, and the clothes shop's door.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void Rooms()
        {
            // a bed's camera leaves through the door the player came in by: children 1 and 2 of
            // the door outside (0 is its circle), looking down on the city
            foreach (var door in new[] { "Warps/Hotel", "Warps/Home" })
            {
                Point(door + "/Sleep_camera_0", 0, 15, -20);
                Point(door + "/Sleep_camera_1", 0, 25, -40);
            }
            Bed("Resources/Hotel/Bed", false);
            Room("Home", Home);
            DressShopDoor();
        }

        /// <summary>The home: its bed, the sleep button beside the furniture editor's button, and the editor.</summary>
        static void Home(string room)
        {
            Bed(room + "/Bed", true);
            var home = Add<Sleep_home>(room);
            home.panel_sleep = Inactive(room + "/Canvas/Panel_sleep");
            // the sleep button's click is Take_message_sleep(0)
            home.localization_module = SleepPanel(room + "/Canvas/Panel_sleep", Module("Sleep", Label(room + "/Canvas/Button_sleep/Text")));
            home.button_edit = Go(room + "/Canvas/Button_edit");
            // the camera's path is set by Sleep_home from the door outside; the player stays put
            var shot = Serialization.NewArray<Mission_Cameras.Mission_Camera>(1)[0];
            shot.transforms = new Transform[2];
            home.camera_manager.cameras = new[] { shot };
            Furniture(room);
        }

        /// <summary>A bed: walking onto it opens the sleep panel; a hotel bed takes money by the hour.</summary>
        static void Bed(string path, bool home)
        {
            var bed = Add<sleep>(path);
            var zone = Add<BoxCollider>(path);
            zone.isTrigger = true;
            bed.transform.localPosition = new Vector3(4, 0, 4);
            bed.player_house = home;
            bed.panel_sleep = Add<RectTransform>(path + "/Panel_sleep").gameObject;
            bed.localization_module = SleepPanel(path + "/Panel_sleep", Module("Back", Label(path + "/Panel_sleep/Button_back/Text")));
            bed.text_price_7am = Label(path + "/Panel_sleep/Button_7am/Price");
            bed.text_price_7pm = Label(path + "/Panel_sleep/Button_7pm/Price");
            bed.text_price_7clock = Label(path + "/Panel_sleep/Button_7h/Price");
            Inactive(path + "/Panel_sleep");
            bed.camera_pos = Point(path + "/Camera_pos", 0, 2, -3);
            // the hotel's bed takes its camera's path from the door outside, the home's looks
            // out of the window from above the bed
            var shot = home ? Shot(path + "/Sleep_camera", null, new Vector3(0, 2.5f, 1), new Vector3(0, 3, 3))
                : Serialization.NewArray<Mission_Cameras.Mission_Camera>(1)[0];
            if (!home) shot.transforms = new Transform[2];
            shot.isBlack_in_Start = shot.isBlack_in_Finish = true;
            shot.speed_camera = 0.2f;
            shot.close_dist = 0.0001f;
            shot.player_pos_after = Point(path + "/Wake_point", -1.5f, 0, 0);
            bed.camera_manager.cameras = new[] { shot };
            if (home) bed.point_camera = Point(path + "/Camera_point", 0, 2.5f, -1).gameObject;
        }

        /// <summary>A sleep panel's texts: its title, the three choices, and one more.</summary>
        static Localization_module[] SleepPanel(string panel, Localization_module other)
        {
            return new[]
            {
                Module("Sleep_title", Label(panel + "/Title")),
                Module("Sleep_till_morning", Label(panel + "/Button_7am/Text")),
                Module("Sleep_till_evening", Label(panel + "/Button_7pm/Text")),
                Module("Sleep_seven_hours", Label(panel + "/Button_7h/Text")),
                other,
            };
        }

        /// <summary>The clothes shop stands in the scene: its door and the shop's own door lead
        /// to each other.</summary>
        static void DressShopDoor()
        {
            var outside = Go("Warps/Dress_shop").GetComponent<Warp_Room>();
            var inside = Door("Dress_shop/WarpPoint", "").GetComponent<Warp_Room>();
            inside.transform.localPosition = new Vector3(0, 0, -6);
            outside.WarpName = "";
            outside.Point2 = inside.transform;
            inside.Point2 = outside.transform;
        }
    }
}
