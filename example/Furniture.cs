// The home's furniture editor: the editor on the home room, its two rooms (floor, camera
// point, the place new pieces turn to), the walls that bound them while editing, the grid, the
// edit camera, the edit panel with the rooms' buttons, the furniture lists and the piece's
// buttons, and the furniture prefabs under Prefabs/Room_customization/. The buttons' clicks are
// scene data: the host's send stands in for them.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Layers: 11 a piece's footprint, 12 a piece's body, 13 the body of a piece that
        /// holds small ones ("Set_otj"); the floors and walls are on 0.</summary>
        const int Footprint = 11, Body = 12, Holder = 13;

        /// <summary>A piece of furniture: its prefab name, room, kind, footprint (x, z), height,
        /// and its material under Prefabs/Room_customization/Materials/.</summary>
        struct Piece
        {
            public string name, material;
            public Type_apartment_room room;
            public Room_furniture.Type_apartment kind;
            public float x, z, height;
        }

        static readonly Piece[] Pieces =
        {
            new Piece { name = "Wardrobe", room = Type_apartment_room.bedroom, kind = Room_furniture.Type_apartment.apartment, x = 2, z = 1, height = 2, material = "Oak" },
            new Piece { name = "Table", room = Type_apartment_room.bedroom, kind = Room_furniture.Type_apartment.apartment_set, x = 2, z = 1, height = 1, material = "Oak" },
            new Piece { name = "Lamp", room = Type_apartment_room.bedroom, kind = Room_furniture.Type_apartment.Set_obj, x = 0.4f, z = 0.4f, height = 0.6f, material = "Brass" },
            new Piece { name = "Sofa", room = Type_apartment_room.living_room, kind = Room_furniture.Type_apartment.apartment, x = 2, z = 1, height = 0.8f, material = "Fabric" },
        };

        /// <summary>The furniture lists by room: entry name, prefab, cost, material ("" the prefab's own).</summary>
        static readonly (string entry, string prefab, int cost, string material)[][] Catalogue =
        {
            new[] { ("Wardrobe", "Wardrobe", 300, ""), ("Wardrobe_white", "Wardrobe", 350, "White"), ("Table", "Table", 150, ""), ("Lamp", "Lamp", 50, "") },
            new[] { ("Sofa", "Sofa", 400, "") },
        };

        /// <summary>The home's rooms: name, place in the home.</summary>
        static readonly (string name, Vector3 place)[] HomeRooms = { ("Bedroom", Vector3.zero), ("Living_room", new Vector3(12, 0, 0)) };

        static void Furniture(string room)
        {
            foreach (var piece in Pieces) FurniturePrefab(piece);

            var editor = Add<Room_customizer>(room);
            string panel = room + "/Canvas/Panel_editmode";
            Add<RectTransform>(room + "/Canvas");
            editor.panel_editmode = Inactive(panel).transform;
            editor.scr_Warp_Room = Go(room + "/WarpPoint").GetComponent<Warp_Room>();
            editor.aSource = Add<AudioSource>(room);
            editor.clips = new[] { new AudioClip { name = "Furniture_rotate" }, new AudioClip { name = "Furniture_cancel" }, new AudioClip { name = "Furniture_select" } };
            editor.tar_mat = new Material(Shader.Find("Transparent")) { name = "Furniture_preview" };
            editor.layer_mask_big_appartments = 1 << 0 | 1 << Footprint | 1 << Holder;
            editor.layer_mask_set_obj = 1 << 0 | 1 << Footprint | 1 << Holder;
            editor.layer_mask_selection = 1 << Body | 1 << Holder;

            // the edit camera looks down on the bedroom's middle from 10.5 up and 6 back, as a
            // room's camera flight ends; the pivot pans with it over the floors
            float pitch = Mathf.Atan2(10.5f, 6) * Mathf.Rad2Deg;
            editor.pos_camera = Point(room + "/Edit_camera", 0, 10.5f, -6);
            editor.pos_camera.localRotation = Quaternion.Euler(pitch, 0, 0);
            editor.camera_point_tr = Point(room + "/Camera_pivot", 0, 0, 0);
            editor.camera_point_tr.localRotation = editor.pos_camera.localRotation;
            editor.cam_min = Point(room + "/Cam_min", -5, 0, -4);
            editor.cam_max = Point(room + "/Cam_max", 17, 0, 4);

            // the walls around both floors, up while editing
            editor.limites = Go(room + "/Limites");
            Wall(room + "/Limites/Left", -5.5f, 0, 1, 10);
            Wall(room + "/Limites/Middle", 6, 0, 2, 10);
            Wall(room + "/Limites/Right", 17.5f, 0, 1, 10);
            Wall(room + "/Limites/Back", 6, 4.5f, 24, 1);
            Wall(room + "/Limites/Front", 6, -4.5f, 24, 1);
            editor.limites.SetActive(false);

            editor.rooms = new Room_Sources[HomeRooms.Length];
            for (int i = 0; i < HomeRooms.Length; i++)
                editor.rooms[i] = HomeRoom(room + "/" + HomeRooms[i].name, panel, i);

            // a piece's buttons follow it on the screen: move (0 on press, 1 on release), rotate 2,
            // apply 3, cancel 4, sell 5
            editor.panel_butttons = Go(panel + "/Panel_buttons").transform;
            editor.buttons_action = new Transform[5];
            string[] buttons = { "Button_move", "Button_rotate", "Button_apply", "Button_cancel", "Button_sell" };
            for (int i = 0; i < buttons.Length; i++) editor.buttons_action[i] = Add<Button>(panel + "/Panel_buttons/" + buttons[i]).transform;
            editor.image_apply = Img(panel + "/Panel_buttons/Button_apply");
            editor.text_money_buy = Label(panel + "/Money_buy");
            editor.panel_butttons.gameObject.SetActive(false);

            // the grid of 1 m cells over both floors, made by the editor's Generate_Grid menu
            editor.cell_size = Vector2.one;
            editor.cell_count = new Vector2(22, 8);
            editor.offset = new Vector3(-5, 0.01f, -4);
            typeof(Room_customizer).GetMethod("Generate_grid", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(editor, null);
        }

        /// <summary>A room of the home: its floor (shown while it is the room edited), the point the
        /// camera turns to, its button in the edit panel and its furniture list.</summary>
        static Room_Sources HomeRoom(string path, string panel, int i)
        {
            string name = HomeRooms[i].name;
            var source = Add<Room_Sources>(path);
            source.transform.localPosition = HomeRooms[i].place;
            source.type_room = (Type_apartment_room)(i + 1);
            source.key_localization = "Room_" + name.ToLower();
            source.text_name_room = Label(panel + "/Rooms/" + name + "/Text");
            source.icon_room = Img(panel + "/Rooms/" + name + "/Icon");
            source.sprite_room = Art("Room_" + name);
            var floor = Add<BoxCollider>(path + "/Place_flor");
            floor.center = new Vector3(0, -0.05f, 0);
            floor.size = new Vector3(10, 0.1f, 8);
            source.flor = Inactive(path + "/Place_flor");
            source.camera_rot_place = Point(path + "/Camera_point", 0, 0, 0);
            source.instance_place = Point(path + "/Instance_place", 0, 0, 0);

            string list = panel + "/Furniture_" + name.ToLower();
            foreach (var item in Catalogue[i])
            {
                var entry = Add<Room_customizer_UI>(list + "/" + item.entry);
                entry.path = item.prefab;
                entry.cost = item.cost;
                entry.path_name_material = item.material;
                entry.text_cost = Label(list + "/" + item.entry + "/Cost");
            }
            source.panel_object = Inactive(list);
            return source;
        }

        static void Wall(string path, float x, float z, float width, float depth)
        {
            var wall = Add<BoxCollider>(path);
            wall.center = new Vector3(x, 1.5f, z);
            wall.size = new Vector3(width, 3, depth);
        }

        /// <summary>A piece's prefab: its body (what a tap selects; a holder's body is what small
        /// pieces stand on), its mesh, its footprint box (the box the editor casts; small pieces'
        /// has no collider), the animation and sound it appears with.</summary>
        static void FurniturePrefab(Piece p)
        {
            var go = Prefab(p.name, typeof(Animation), typeof(AudioSource));
            go.GetComponent<AudioSource>().clip = new AudioClip { name = "Furniture_add" };
            var furniture = go.AddComponent<Room_furniture>();
            furniture.type = p.kind;
            furniture.type_room = p.room;
            furniture.father = go.transform;

            var body = Child(go, "Body", typeof(BoxCollider));
            body.layer = p.kind == Room_furniture.Type_apartment.apartment_set ? Holder : Body;
            furniture.box_collider = body.GetComponent<BoxCollider>();
            furniture.box_collider.center = new Vector3(0, p.height / 2, 0);
            furniture.box_collider.size = new Vector3(p.x - 0.1f, p.height, p.z - 0.1f);

            furniture.meshRenderer = Child(go, "Mesh", typeof(MeshRenderer)).GetComponent<MeshRenderer>();
            furniture.meshRenderer.material = Resources.Load("Prefabs/Room_customization/Materials/" + p.material, typeof(Material)) as Material;

            var box = Child(go, "Ray_box", typeof(MeshRenderer));
            box.transform.localPosition = new Vector3(0, p.height * 0.4f, 0);
            box.transform.localScale = new Vector3(p.x - 0.1f, p.height * 0.8f, p.z - 0.1f);
            furniture.ray_box_mesh = box.GetComponent<MeshRenderer>();
            furniture.ray_box_mesh.enabled = false;
            if (p.kind != Room_furniture.Type_apartment.Set_obj)
            {
                box.AddComponent<BoxCollider>();
                box.layer = Footprint;
            }
            Resources.Register("Prefabs/Room_customization/" + p.name, go);
        }
    }
}
