// The warehouse: the floor, two lifts that bring the pallets up, two stocks of two sections
// with three places each (the place markers, off until a pallet is meant for them), the pallet
// prefab and the forklift. The place's trigger (Take_message "Place") is scene data.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void Warehouse()
        {
            const string root = "Warehouse";
            var mission = Add<Storage_mission>(root);
            mission.transform.position = new Vector3(0, 0, 60);
            var floor = Add<BoxCollider>(root + "/Floor");
            floor.center = new Vector3(0, -0.5f, 0);
            floor.size = new Vector3(30, 1, 30);

            mission.lifts = new Storage_mission.Lift_sources[2];
            for (int i = 0; i < mission.lifts.Length; i++)
            {
                string lift = root + "/Lift_" + i;
                mission.lifts[i].anim = Anim(lift, "Closed");
                mission.lifts[i].anim.transform.localPosition = new Vector3(8 * i - 4, 0, 10);
                mission.lifts[i].anim.transform.localRotation = Quaternion.Euler(0, 180, 0);
                mission.lifts[i].spawn_point = Go(lift + "/Spawn_point").transform;
                mission.lifts[i].spawn_point.localPosition = new Vector3(0, 0, 1.5f);
            }

            mission.stocks = new Storage_mission.Stock[2];
            for (int s = 0; s < mission.stocks.Length; s++)
            {
                string stock = root + "/Stock_" + s;
                Go(stock).transform.localPosition = new Vector3(20 * s - 10, 0, 0);
                mission.stocks[s].stock_places = new Storage_mission.Stock_place[2];
                for (int w = 0; w < 2; w++)
                {
                    Go(stock + "/Section_" + w).transform.localPosition = new Vector3(0, 0, 6 * w - 3);
                    var places = new Transform[3];
                    for (int p = 0; p < places.Length; p++)
                    {
                        places[p] = Inactive(stock + "/Section_" + w + "/Place_" + p).transform;
                        places[p].localPosition = new Vector3(0, 1.5f * p, 0);
                    }
                    mission.stocks[s].stock_places[w].place = places;
                }
            }
            mission.all_free_stock_places = 12;

            // the pallet: the forks go under its deck; the load's box is the cargo's clearance
            var pallet = Prefab("Pallet", typeof(Forklift_obj));
            Part(pallet, "Deck", new Vector3(0, 0.2f, 0), new Vector3(1.2f, 0.1f, 1)).AddComponent<BoxCollider>();
            Part(pallet, "Load", new Vector3(0, 0.75f, 0), new Vector3(1.1f, 1, 0.9f)).AddComponent<BoxCollider>();
            pallet.GetComponent<Forklift_obj>().check_box_up = Part(pallet, "Check_box_up", new Vector3(0, 0.7f, 0), new Vector3(1.2f, 1.1f, 1)).transform;
            mission.prefab_obj = pallet;

            var forklift = Add<ForkLift>(root + "/Forklift");
            forklift.lift = Go(root + "/Forklift/Lift").transform;
            forklift.lift.localPosition = new Vector3(0, 0.5f, 1);
            forklift.boxCast_point_down = Go(root + "/Forklift/Lift/Fork_point").transform;
            forklift.boxCast_point_down.localPosition = new Vector3(0, 0, 0.8f);
            forklift.minLift = 0;
            forklift.maxLift = 3;
        }

        /// <summary>A part of a prefab, placed and scaled under it.</summary>
        static GameObject Part(GameObject prefab, string name, Vector3 position, Vector3 scale)
        {
            var go = new GameObject(name);
            go.transform.SetParent(prefab.transform, false);
            go.transform.localPosition = position;
            go.transform.localScale = scale;
            return go;
        }
    }
}
