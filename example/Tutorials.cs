// The story's tutorials: the hotel room, the places the tutorial hands point at, and the
// story mission prefabs First_day_pizza, Tut_Aims and Tut_sms_buy_home.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static void Tutorials(UI_element ui)
        {
            var gameUI = ui.GetComponent<GameUI>();
            const string phone = "Canvas/BigMap/Phone";
            // the minimap's map button opens and closes the big map; the phone's back button
            gameUI.mapUI.button_show_map.onClick.AddListener(gameUI.Button_ShowBigMap);
            Add<Button>(phone + "/Button_back").onClick.AddListener(() => gameUI.Button_phone(-1));
            // what the first day's hands point at: 0 the phone's back button, 1 the map button,
            // 2 the phone's map, 3 the legend's missions marker, 4 the jobs, 5 the pizza job's demands
            string[] places = { phone + "/Button_back", "Canvas/MiniMap/Button_show_map", phone + "/Icons/Map",
                "Canvas/BigMap/Legend/" + Legend[4], phone + "/Icons/Works", phone + "/Works/Viewport/Content/" + Jobs[0] + "/Button_Arrow" };
            ui.tut_radar_objects = places.Select(p => Go(p).transform).ToArray();

            Room("Hotel", room =>
            {
                var hotel = Add<Hotel>(room);
                // 0-2 sitting guests, 3 and 4 a talking pair moved together, 5 a guest on the phone
                string[] visitors = { "Visitor_0", "Visitor_1", "Visitor_2", "Pair/Visitor_3", "Pair/Visitor_4", "Visitor_5" };
                hotel.anim_visitors = new Animator[visitors.Length];
                for (int i = 0; i < visitors.Length; i++)
                {
                    hotel.anim_visitors[i] = Add<Animator>(room + "/" + visitors[i]);
                    Add<Idle_AI>(room + "/" + visitors[i]);
                    if (i >= 3) Inactive(room + "/" + visitors[i]);
                }
                hotel.visitor_random_points = new[] { Go(room + "/Visitor_point_0").transform, Go(room + "/Visitor_point_1").transform };
                hotel.visitor_random_points[1].localPosition = new Vector3(3, 0, 2);
            });

            var day = StoryPrefab<First_day_pizza>("First_day_pizza");
            day.point_player = Go("Resources/First_day_pizza/Player_start").transform;
            day.point_player.localPosition = new Vector3(-45, 0, -26);
            day.tut_hands = new Transform[places.Length];
            day.pos_tut_radar = new Vector3[places.Length];
            for (int i = 0; i < places.Length; i++)
            {
                day.tut_hands[i] = Img("Resources/First_day_pizza/Hand_" + i).transform;
                day.pos_tut_radar[i] = new Vector3(30, -30, 0);
            }
            // the talks wait for what the player is shown to do (the first evening's goes with the skip button)
            Lines(day.message_manager, "First_day_pizza", 7);
            for (int i = 2; i < 7; i++) day.message_manager.message_sources[i].isIgnore_timer = true;

            var aims = StoryPrefab<Tut_Aims>("Tut_Aims");
            aims.tutorial_hand = Inactive(Img("Resources/Tut_Aims/Hand")).transform;
            Img("Resources/Tut_Aims/Circle"); // the image first: it makes the transform a RectTransform
            aims.tutorial_circle = Inactive(Anim("Resources/Tut_Aims/Circle")).transform;
            Lines(aims.message_manager, "Tut_Aims", 8);

            StoryPrefab<Tut_sms_buy_home>("Tut_sms_buy_home");
        }

        static T StoryPrefab<T>(string name) where T : Component
        {
            var mission = Prefab(name).AddComponent<T>();
            Resources.Register("Prefabs/Missions/" + name, mission.gameObject);
            return mission;
        }
    }
}
