// The builder's job and the buildings panel. The building site's door stands east of
// the places; its room (Prefabs/Rooms/Building_site, Build_info on its root) holds the house
// (Build_Home) with its sections, each with two workforms and their places, the stocks (cement,
// sand, stone, water, wood, canisters, the garbage container and the construction box), the
// concrete mixer with its bucket stand, the generator and its place, two builders with their move
// points and the job's pointer. The site is off until a mission turns it on: stock labels and the
// water hidden, nothing to take. The missions are Prefabs/Building/Missions/Build_mission_<0..2>.
// The pool's carried things get what the hands need. The phone's buildings panel lists the
// buildings one may own, by their keys, and places them on the map by their legend ids. The job's
// pointer (Take_Messages "Start_mission") and the panel's buttons are scene data.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        public static readonly Vector3 BuildingSite = new Vector3(130, 0, 20);
        /// <summary>The house's sections each mission builds, and its pay.</summary>
        public static readonly int[][] BuildSections = { new[] { 0 }, new[] { 0, 1 }, new[] { 1, 2 } };
        public static readonly int[] BuildPay = { 100, 150, 200 };
        /// <summary>The buildings of the phone's panel: their keys, income and legend ids.</summary>
        public static readonly string[] Buildings = { "Hotel", "Pizzeria", "Beach" };

        static void Builder(Pool pool, GameUI gameUI)
        {
            Marker(Door("Warps/Building_site", "Building_site"), "Radar_building_site").transform.position = BuildingSite;
            Room("Building_site", BuildingSiteRoom);
            for (int i = 0; i < BuildSections.Length; i++)
            {
                var mission = Prefab("Build_mission_" + i).AddComponent<Build_mission>();
                Resources.Register("Prefabs/Building/Missions/Build_mission_" + i, mission.gameObject);
                mission.id_elements = BuildSections[i];
                mission.money = BuildPay[i];
                mission.message_manager.key_localize_message_text = new[] { "Build_mission_" + System.Math.Min(i, 1) };
                mission.message_manager.message_sources = Serialization.NewArray<Mission_Message.Message_source>(1);
            }

            // what the hands carry: the put-down pose sets buckets and garbage on the ground
            string[] names = { "Cement", "Sand", "Stone", "Wood", "WorkForm", "Garbage", "Canister" };
            foreach (var name in names) Carried(pool.pool.Find(e => e.inspector_name == name).prefab, name);
            Pooled(pool, "Water", typeof(BoxCollider));
            Pooled(pool, "Concrete", typeof(BoxCollider));
            Carried(pool.pool.Find(e => e.inspector_name == "Water").prefab, "Water");
            Carried(pool.pool.Find(e => e.inspector_name == "Concrete").prefab, "Concrete");

            BuildingsPanel(gameUI);
        }

        static void Carried(GameObject prefab, string name)
        {
            string path = "Resources/" + name;
            prefab.tag = "Pick_up";
            if (!prefab.GetComponent<Rigidbody>()) prefab.AddComponent<Rigidbody>();
            var type = (Type_pick_Obj)System.Enum.Parse(typeof(Type_pick_Obj), name);
            if (type == Type_pick_Obj.Water || type == Type_pick_Obj.Concrete)
            {
                Point(path + "/Bucket_0", -0.2f, 0, 0);
                Point(path + "/Bucket_1", 0.2f, 0, 0);
            }
            var carried = prefab.AddComponent<Pick_up_object>();
            carried.type = type;
            carried.position = new Vector3(0, -0.3f, 0.3f);
            if (type == Type_pick_Obj.Garbage)
            {
                carried.garbage = Go(path + "/Garbage");
                carried.garbage_pack = Inactive(path + "/Garbage_pack");
            }
        }

        static void BuildingSiteRoom(string room)
        {
            var site = Add<Build_info>(room);
            site.Mission_names = Enumerable.Range(0, BuildSections.Length).Select(i => "Build_mission_" + i).ToArray();
            site.scr_Warp_Room = Go(room + "/WarpPoint").GetComponent<Warp_Room>();
            site.mission_pointer = Point(room + "/Pointer_job", 0, 0, -2);
            Lines(site.message_manager, "Building", 3);
            var ground = Add<BoxCollider>(room + "/Ground");
            ground.center = new Vector3(0, -0.5f, 8);
            ground.size = new Vector3(40, 1, 40);

            // the house: a section's workforms take wood on their places, then concrete, then are
            // cleared away with the garbage
            var home = Add<Build_Home>(room + "/House");
            home.transform.localPosition = new Vector3(0, 0, 12);
            home.scr_Build_Element = new Build_Element[3];
            for (int i = 0; i < home.scr_Build_Element.Length; i++)
                home.scr_Build_Element[i] = Section(room + "/House/Section_" + i, 5 * i - 5);
            site.scr_Build_Home = home;

            var s = site.stocks;
            s.cement = new[] { Labelled(room + "/Stocks/Cement", Type_pick_Obj.Cement, -10, 0, 6) };
            s.sand = new[] { Labelled(room + "/Stocks/Sand", Type_pick_Obj.Sand, -10, 3, 6) };
            s.stone = new[] { Labelled(room + "/Stocks/Stone", Type_pick_Obj.Stone, -10, 6, 6) };
            s.water = new[] { Stock(room + "/Stocks/Water", Type_pick_Obj.Water, -10, 9, 1) };
            s.water[0].gameObject.SetActive(false);
            s.wood = new[] { Labelled(room + "/Stocks/Wood", Type_pick_Obj.Wood, 10, 0, 8) };
            s.canisters = new[] { Labelled(room + "/Stocks/Canisters", Type_pick_Obj.Canister, 10, 3, 4) };
            s.garbage_container = new[] { Stock(room + "/Stocks/Garbage_container", Type_pick_Obj.Garbage, 10, 6, 0) };
            s.garbage_container[0].isPickable = false;
            // the workforms cleared away: two shown on it, the rest counted
            var box = Stock(room + "/Stocks/Construction_box", Type_pick_Obj.ConstructionBox, 10, 9, 0, 2);
            box.isPickable = false;
            box.maxCount = 6;
            box.text_count = Label(room + "/Stocks/Construction_box/UI/Panel/Text");

            site.concrete_Mixers = new[] { Mixer(room + "/Mixer") };
            site.generators = new[] { Generator(room, site.concrete_Mixers[0]) };
            Builders(room + "/Builders");
        }

        static Build_Element Section(string path, float x)
        {
            var section = Go(path, typeof(MeshRenderer)).AddComponent<Build_Element>();
            section.transform.localPosition = new Vector3(x, 0, 0);
            section.concreteMaxCount = 2;
            section.plant = new Material(Shader.Find("Standard")) { name = "Plant" };
            section.place = new Material(Shader.Find("Standard")) { name = "Place" };
            section.ASource = Add<AudioSource>(path);
            section.clip_Plant = new[] { new AudioClip { name = "Plant_0" }, new AudioClip { name = "Plant_1" } };
            section.workforms = new MeshRenderer[2];
            for (int j = 0; j < section.workforms.Length; j++)
            {
                string workform = path + "/Workform_" + j;
                section.workforms[j] = Add<MeshRenderer>(workform);
                section.workforms[j].transform.localPosition = new Vector3(2 * j - 1, 0, 0);
                Add<BoxCollider>(workform + "/Place").isTrigger = true;
                Add<Plant_place>(workform + "/Place").type = Type_pick_Obj.WorkForm;
                Add<Obj_stock>(workform + "/Place");
            }
            section.texts = new[] { Label(path + "/UI/Workforms/Text"), Label(path + "/UI/Concrete/Text"), Label(path + "/UI/Progress/Text"), Label(path + "/UI/Garbage/Text") };
            section.processing_line = Img(path + "/UI/Progress/Line");
            Add<Text_localizator>(path + "/UI").localization_modules = new[] { Module("Section_garbage", section.texts[3]) };
            Inactive(path + "/UI/Concrete");
            Inactive(path + "/UI/Progress");
            Inactive(path + "/UI/Garbage");
            return section;
        }

        /// <summary>A stock: its slots (the things shown on it) and its trigger.</summary>
        static Obj_stock Stock(string path, Type_pick_Obj type, float x, float z, int count, int slots = -1)
        {
            var stock = Add<Obj_stock>(path);
            stock.tag = "Stock";
            stock.transform.localPosition = new Vector3(x, 0, z);
            stock.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            stock.type = type;
            stock.Count = count;
            stock.Stock_obj = new Transform[slots < 0 ? count : slots];
            for (int i = 0; i < stock.Stock_obj.Length; i++) stock.Stock_obj[i] = Inactive(path + "/Slot_" + i).transform;
            return stock;
        }

        /// <summary>A stock of the site: its label over it, hidden, and nothing to take until a
        /// mission turns the site on.</summary>
        static Obj_stock Labelled(string path, Type_pick_Obj type, float x, float z, int count)
        {
            var stock = Stock(path, type, x, z, count);
            stock.text_count = Label(path + "/UI/Panel/Text");
            stock.isPickable = false;
            Inactive(path + "/UI");
            return stock;
        }

        /// <summary>The mixer: its stock takes the ingredients, its panel shows them, the power
        /// and the mixing, and the buckets poured stand beside it.</summary>
        static Concrete_Mixer Mixer(string path)
        {
            var stock = Stock(path, Type_pick_Obj.ConcreteMixer, -4, 4, 0);
            stock.isPickable = false;
            var mixer = stock.gameObject.AddComponent<Concrete_Mixer>();
            mixer.text_need_energy = Label(path + "/UI/Panel/Need_energy");
            Inactive(path + "/UI");
            Add<Text_localizator>(path + "/UI").localization_modules = new[] { Module("Mixer_need_energy", mixer.text_need_energy) };
            mixer.texts_ingredients = new[] { "Cement", "Sand", "Stone", "Water" }.Select(n => Label(path + "/UI/Panel/" + n)).ToArray();
            mixer.processing_line = Img(path + "/UI/Panel/Line");
            mixer.stock_concrete = Stock(path + "/Buckets", Type_pick_Obj.Concrete, 0, -2, 0, 2);
            mixer.stock_concrete.text_count = Label(path + "/UI/Panel/Buckets");
            return mixer;
        }

        /// <summary>The generator: carried to its place, then fuelled with canisters.</summary>
        static Generator Generator(string room, Concrete_Mixer mixer)
        {
            string path = room + "/Generator";
            var go = Go(path, typeof(Rigidbody), typeof(BoxCollider));
            go.tag = "Pick_up";
            go.transform.localPosition = new Vector3(4, 0, -2);
            var carried = go.AddComponent<Pick_up_object>();
            carried.type = Type_pick_Obj.Generator;
            carried.position = new Vector3(0, -0.5f, 0.4f);
            go.AddComponent<Obj_stock>().type = Type_pick_Obj.Generator;
            go.GetComponent<Obj_stock>().isPickable = false;
            var generator = go.AddComponent<Generator>();
            generator.fuel_line = Img(path + "/UI/Fuel/Line");
            generator.fuel_Empty = Img(path + "/UI/Empty");
            Inactive(path + "/UI");
            generator.speed = 0.01f;
            generator.ASource = Add<AudioSource>(path);
            generator.clips = new[] { new AudioClip { name = "Generator_start" }, new AudioClip { name = "Generator_run" }, new AudioClip { name = "Generator_stop" } };
            generator.scr_concrete_mixer = mixer;

            var place = Go(room + "/Generator_place", typeof(MeshRenderer), typeof(BoxCollider));
            place.tag = "Plant_Place";
            place.transform.localPosition = new Vector3(-1, 0, 4);
            place.GetComponent<BoxCollider>().isTrigger = true;
            place.AddComponent<Plant_place>().speed = 0.01f;
            generator.plant_place = place;
            return generator;
        }

        /// <summary>Two builders, each between the stock he takes from (point 0) and the mixer
        /// (point 1).</summary>
        static void Builders(string path)
        {
            var builders = Add<Builder_AI>(path);
            builders.AI = Serialization.NewArray<AI_Builder>(2);
            Type_pick_Obj[] loads = { Type_pick_Obj.Cement, Type_pick_Obj.Sand };
            for (int i = 0; i < builders.AI.Length; i++)
            {
                string builder = path + "/Builder_" + i;
                var npc = Go(builder, typeof(Animator), typeof(CapsuleCollider));
                npc.transform.localPosition = new Vector3(-9, 0, 3 * i);
                Add<IK_Manager_AI>(builder).pick_Up_Point = Point(builder + "/Hands", 0, 1.1f, 0.4f);
                var ai = builders.AI[i];
                ai.inspector_name = "Builder_" + i;
                ai.scr_AICharacterControl = npc.AddComponent<AICharacterControl>();
                ai.type_portable_object = loads[i];
                ai.move_points = new[] { Inactive(Point(path + "/Points_" + i + "/Point_0", -9, 0, 3 * i)).gameObject, Inactive(Point(path + "/Points_" + i + "/Point_1", -5, 0, 4 + i)).gameObject };
            }
        }

        static void BuildingsPanel(GameUI gameUI)
        {
            const string root = "Canvas/BigMap/Phone/Buildings";
            var panel = Add<Progr_static_buildings>(root);
            int n = Buildings.Length;
            panel.checks = new GameObject[n];
            panel.icons = new Image[n];
            panel.image_bg = new Image[n];
            panel.sprites = new Sprite[n];
            panel.localization_manager = Serialization.NewArray<Localization_manager>(n);
            var not_owned = Module("Building_not_owned");
            not_owned.text_target = new Text[n];
            for (int i = 0; i < n; i++)
            {
                string row = root + "/Content/" + Buildings[i];
                panel.image_bg[i] = Img(row);
                panel.icons[i] = Img(row + "/Icon");
                panel.sprites[i] = panel.icons[i].sprite = Art("Building_" + Buildings[i]);
                panel.checks[i] = Inactive(row + "/Check");
                panel.localization_manager[i].translates = new[] { Module("Building_" + Buildings[i], Label(row + "/Name")), Module("", Label(row + "/Income")) };
                not_owned.text_target[i] = Label(row + "/Not_owned");
                int id = i;
                Add<Button>(row).onClick.AddListener(() => panel.Chose_build(id));
            }
            panel.localization_module = new[] { not_owned, Module("Building_show", Label(root + "/Choise/Button_show/Text")), Module("Building_hide", Label(root + "/Choise/Button_hide/Text")) };
            panel.pprefs_keys = Buildings.Select(b => "b_" + b.ToLower()).ToArray();
            panel.get_money = new[] { 300, 500, 800 };
            panel.id_in_map = new[] { 0, 1, 2 };
            panel.colors = new[] { Color.gray, Color.white, Color.gray, Color.white, new Color(0.2f, 0.2f, 0.2f, 1), new Color(0.2f, 0.6f, 0.3f, 1) };
            panel.text_your_buildings = Label(root + "/Title");
            panel.scr_Map_manager = gameUI.scr_Map_manager;
            panel.panel_choise = Inactive(root + "/Choise");
            panel.image_icon_question = Img(root + "/Choise/Icon");
            panel.text_icon_question = Label(root + "/Choise/Name");
            Add<Button>(root + "/Choise/Button_show").onClick.AddListener(() => panel.Enable_in_minimap(true));
            Add<Button>(root + "/Choise/Button_hide").onClick.AddListener(() => panel.Enable_in_minimap(false));
        }
    }
}
