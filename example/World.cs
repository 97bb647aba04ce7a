// The world around the city's places: the streamed grid and its pooled props, a
// traffic car on its route, a pedestrian, a truck with a trailer, and the showroom's turning
// platform. The streamed props stand in cells beyond x, z = 150; the car, the pedestrian and the
// trailer south of the places, beyond z = -60.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The streamed props as the editor recorded them: cell, prefab name, position.
        /// The grid is 6 by 6 cells of 50 m from the world's origin, numbered by rows along z.</summary>
        public static readonly (int cell, string name, Vector3 position)[] StreamedProps =
        {
            (21, "Tree", new Vector3(160, 0, 160)), (21, "Tree", new Vector3(185, 0, 170)), (22, "House", new Vector3(225, 0, 175)),
            (23, "Tree", new Vector3(275, 0, 160)), (27, "House", new Vector3(175, 0, 225)), (28, "Tree", new Vector3(210, 0, 210)),
            (29, "House", new Vector3(275, 0, 225)),
        };

        static void World(Transform player)
        {
            Streamed(player);
            TrafficCar();
            Pedestrian();
            TruckAndTrailer();
            Showroom();
        }

        static void Streamed(Transform player)
        {
            var map = Add<map_generator>("Map_generator");
            map.cell_count = new Vector2(6, 6);
            map.cell_size = new Vector2(50, 50);
            map.min_gen_heigh = -10;
            map.max_gen_heigh = 100;
            map.unused_position = new Vector3(0, -100, 0);
            map.pre_target = player;
            map.map_source = new List<map_generator.Temp_map_sell_source>(Serialization.NewArray<map_generator.Temp_map_sell_source>(36));
            foreach (var prop in StreamedProps)
            {
                var sources = map.map_source[prop.cell].source;
                var source = sources.Find(s => s.target_name == prop.name);
                if (source == null)
                {
                    source = new map_generator.Temp_map_source { target_name = prop.name };
                    sources.Add(source);
                }
                source.target_transform.Add(new map_generator.Temp_Transform { position = prop.position, rotation = Quaternion.identity, localScale = Vector3.one });
            }
            foreach (var name in new[] { "Tree", "House" })
            {
                var entry = new main_pool();
                Serialization.InitFields(entry);
                entry.inspector_name = name;
                entry.count_in_pool = 1;
                map.pool.Add(entry);
            }

            Resources.Register("Prefabs/Map_generator/Tree", Prefab("Tree"));
            // a house: its bench at one of two places, its bin moved to one of three a moment later
            var house = Prefab("House", typeof(object_placer));
            var bench = Child(house, "Bench", typeof(Custom_placer)).GetComponent<Custom_placer>();
            bench.random_places = new[] { new custom_place { position = new Vector3(3, 0, 2) }, new custom_place { position = new Vector3(-3, 0, 2), rotation = new Vector3(0, 180, 0) } };
            var placer = house.GetComponent<object_placer>();
            var bin = new object_placer.Object_place();
            Serialization.InitFields(bin);
            bin.name = "Bin";
            bin.target_obj = Child(house, "Bin").transform;
            foreach (var x in new[] { -4f, 0f, 4f }) bin.place.Add(new object_placer.Place { position = new Vector3(x, 0, -3), rotation = Quaternion.identity });
            placer.obj_place.Add(bin);
            Resources.Register("Prefabs/Map_generator/House", house);
        }

        /// <summary>Points on the ground, made under a parent.</summary>
        static Transform[] Route(string path, params Vector2[] xz)
        {
            var points = new Transform[xz.Length];
            for (int i = 0; i < xz.Length; i++) points[i] = Point(path + "/" + i, xz[i].x, 0, xz[i].y);
            return points;
        }

        /// <summary>A traffic car driven by the traffic AI round a block, its wheels and their meshes.</summary>
        static void TrafficCar()
        {
            const string root = "Traffic_car";
            var car = Go(root, typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource), typeof(TSNavigation), typeof(TSTrafficAI));
            car.transform.position = new Vector3(60, 0, -60);
            car.transform.rotation = Quaternion.Euler(0, 90, 0);
            car.GetComponent<TSTrafficAI>().route = Route("Traffic_route", new Vector2(120, -60), new Vector2(120, -120), new Vector2(60, -120), new Vector2(60, -60));
            var control = car.AddComponent<CarControl>();
            control.COM = Point(root + "/COM", 0, 0.3f, 0);
            control.engine_audio = car.GetComponent<AudioSource>();
            string[] wheels = { "FL", "FR", "RL", "RR" };
            control.Wheel_coll = new WheelCollider[wheels.Length];
            for (int i = 0; i < wheels.Length; i++)
            {
                control.Wheel_coll[i] = Add<WheelCollider>(root + "/Wheel_" + wheels[i]);
                control.Wheel_coll[i].transform.localPosition = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0.3f, i < 2 ? 1.3f : -1.3f);
            }
            control.Wheel_Mesh = new[] { Go(root + "/Mesh_FL").transform, Go(root + "/Mesh_FR").transform };
        }

        /// <summary>A pedestrian walking a square under the traffic AI; it comes back at RESPAWN after dying.</summary>
        static void Pedestrian()
        {
            const string root = "Pedestrian";
            var man = Go(root, typeof(Animator), typeof(Rigidbody), typeof(CapsuleCollider), typeof(AudioSource), typeof(TSTrafficAI));
            man.transform.position = new Vector3(-60, 0, -60);
            man.GetComponent<TSTrafficAI>().route = Route("Pedestrian_route", new Vector2(-60, -90), new Vector2(-90, -90), new Vector2(-90, -60), new Vector2(-60, -60));
            man.GetComponent<TSTrafficAI>().maxSpeed = 1.5f;
            var walker = man.AddComponent<PedestrianController>();
            walker.loot = Prefab("Loot");
            walker.damage_sound = man.GetComponent<AudioSource>();
            walker.clip_damage = new AudioClip { name = "Pedestrian_damage" };
            walker.clip_dead = new AudioClip { name = "Pedestrian_dead" };
            var loder = man.AddComponent<Pedestrian_loder>();
            loder.anim = man.GetComponent<Animator>();
            loder.scr_Look_at = Add<Look_at>(root + "/Look_at");
            Go("RESPAWN").transform.position = new Vector3(-75, 0, -75);
        }

        /// <summary>A truck with its connector, and a trailer on its supports whose hitch is a trigger.</summary>
        static void TruckAndTrailer()
        {
            var truck = Go("Truck", typeof(Rigidbody), typeof(BoxCollider));
            truck.transform.position = new Vector3(0, 0, -100);
            Point("Truck/Trailer_connector", 0, 0.5f, -3).gameObject.AddComponent<BoxCollider>();

            var body = Go("Trailer", typeof(Rigidbody));
            body.transform.position = new Vector3(0, 0, -108);
            var trailer = Add<Trailer>("Trailer/Hitch");
            trailer.transform.localPosition = new Vector3(0, 0.5f, 4);
            trailer.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            trailer.support = new Collider[] { Add<BoxCollider>("Trailer/Support") };
            trailer.wheelColliders = new[] { Add<WheelCollider>("Trailer/Wheel_L"), Add<WheelCollider>("Trailer/Wheel_R") };
        }

        /// <summary>The showroom's platform, turned by its camera, which circles it.</summary>
        static void Showroom()
        {
            var room = (GameObject)Resources.Load("Prefabs/Rooms/car_shop");
            var platform = Child(room, "Platform");
            room.transform.Find("Camera_shop").gameObject.AddComponent<AngarCamera>().platform = platform;
        }
    }
}
