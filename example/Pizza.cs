// The pizza delivery: the player's hands and the pick-up button, the scooter's box (the
// stock the pizza rides in), the pooled pizza, client and arrow, and the job prefab
// Prefabs/Missions/Pizza_delivery with its timer panel and client points. The pizzeria room
// (Story.cs) holds the pizza point and the job pointer. Walking up to things (the player's trigger)
// and the points' triggers (Take_Messages "Scooter_end" / "Player_end") are scene data.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The client points of the job: where the scooter stops; the client stands 3 m on.</summary>
        public static readonly Vector3[] PizzaClients = { new Vector3(120, 0, 160), new Vector3(-180, 0, 240), new Vector3(60, 0, -300) };

        static void PizzaDelivery(UI_element ui, Pool pool)
        {
            // the player's hands: a trigger around the player brings things within reach
            var hands = ui.player.AddComponent<IK_Manager>();
            hands.pick_Up_Point = Go("Player/Hands/Pick_up_point").transform;
            hands.pick_Up_Point.localPosition = new Vector3(0, 1.1f, 0.4f);
            hands.button_pick_up = Inactive("Canvas/PlayerControl/Button_pick_up");
            hands.button_pick_up.AddComponent<Button>().onClick.AddListener(hands.Up_Down);

            // the scooter's box: its first child's first child, tagged as a stock
            var scooter = Go("Resources/Scooter");
            scooter.AddComponent<Rigidbody>();
            Go("Resources/Scooter/Box").transform.SetSiblingIndex(0);
            var stock = Add<Obj_stock>("Resources/Scooter/Box/Stock");
            stock.tag = "Stock";
            stock.type = Type_pick_Obj.Pizza;
            stock.Stock_obj = new[] { Inactive("Resources/Scooter/Box/Stock/Pizza_box").transform };
            stock.plant_place = Inactive("Resources/Scooter/Box/Stock/Place");
            stock.gameObject.AddComponent<BoxCollider>().isTrigger = true;

            // the pooled things: the pizza (carriable), the client and the arrow
            var pizza = pool.pool.Find(e => e.inspector_name == "Pizza").prefab;
            pizza.tag = "Pick_up";
            pizza.AddComponent<Rigidbody>();
            pizza.AddComponent<Pick_up_object>().type = Type_pick_Obj.Pizza;
            Pooled(pool, "Male_client_1", typeof(Animator), typeof(Rigidbody));
            Pooled(pool, "Arrow", typeof(Look_at));

            // the job: the timer panel (moved into the HUD while the job runs) and the clients
            const string root = "Resources/Pizza_delivery";
            var job = Prefab("Pizza_delivery").AddComponent<Pizza>();
            Resources.Register("Prefabs/Missions/Pizza_delivery", job.gameObject);
            job.pizza_points = Serialization.NewArray<Pizza.Pizza_point>(PizzaClients.Length);
            for (int i = 0; i < PizzaClients.Length; i++)
            {
                string point = root + "/Point_" + i;
                Go(point).transform.localPosition = PizzaClients[i];
                job.pizza_points[i].point_scooter = Inactive(point + "/Scooter_end");
                job.pizza_points[i].point_deal = Inactive(point + "/Player_end");
                job.pizza_points[i].point_deal.transform.localPosition = new Vector3(0, 0, 2);
                job.pizza_points[i].human_pos = Go(point + "/Client").transform;
                job.pizza_points[i].human_pos.localPosition = new Vector3(0, 0, 3);
                Marker(job.pizza_points[i].point_scooter, "Radar_client");
                Marker(job.pizza_points[i].point_deal, "Radar_client", false);
            }
            job.fail_point = Go(root + "/Fail_point").transform;
            job.fail_point.localPosition = new Vector3(-40, 0, -20);
            Add<RectTransform>(root + "/Timer");
            Anim(root + "/Timer");
            job.image_progres = Img(root + "/Timer/Line/Fill");
            job.text_time = Label(root + "/Timer/Text");
            Inactive(root + "/Timer");
            Lines(job.message_manager, "Pizza", 7);
        }

        static void Pooled(Pool pool, string name, params System.Type[] components)
        {
            var entry = new main_pool();
            Serialization.InitFields(entry);
            entry.inspector_name = name;
            entry.names = new[] { name };
            entry.prefab = Prefab(name, components);
            entry.count_in_pool = 1;
            pool.pool.Add(entry);
        }
    }
}
