// The driving school: its room Prefabs/Rooms/Driving_school behind the city's door (the
// licence panel with a row a licence, the instructor, the staff and the visitors, the entry
// pointer "pointer_exam_on" and the door to the exam), and the exam place
// Prefabs/Rooms/Driving_school_exam_place with its three courses (0 the scooter, 1 the car, 2 the
// truck: waypoints, cones, the car courses' parking places), the exam vehicles, the instructor's
// introduction shot and the panels that go into the HUD. The entry pointer's zone (Take_Message
// "lecences"), the panel's buttons (Change_licence <row>, Button_event 1 buy, 3 close), the
// waypoints' and cones' triggers (Take_Message "next_way_point" / "Bump_cone"), the skip button of
// the scooter exam's introduction (Skip_talk) and the failed panel's buttons (Button_exam 1 again,
// 0 or 3 leave) are scene data: a room's buttons are sent to the room.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The licences by their DrLicence index: name, cost, and the level and the
        /// licence shown as needed (a level of 0: nothing needed).</summary>
        static readonly (string id, int cost, int lvl, int need)[] Licences = { ("A", 150, 0, 0), ("B", 500, 0, 0), ("C", 1000, 2, 1) };
        /// <summary>The exams, in the licences' order: the vehicle, its offset from the start
        /// point, the time, the cone hits allowed and the number of waypoints.</summary>
        static readonly (string vehicle, Vector3 offset, float time, int cones, int points)[] Exams =
        {
            ("Exam_scooter", new Vector3(2, 0, 0), 40, 3, 6),
            ("Exam_car", new Vector3(4, 0, 0), 120, 3, 12),
            ("Exam_truck", new Vector3(5, 0, -1), 150, 3, 12),
        };
        /// <summary>The waypoints of a car course that are its parking places.</summary>
        static readonly int[] ExamParkings = { 2, 11 };

        static void DrivingSchool(string room)
        {
            var school = Add<Driving_School_room>(room);
            school.scr_Warp_Room = Go(room + "/WarpPoint").GetComponent<Warp_Room>();
            // 0 the entry pointer, lit once the player is 2 m from it; 1 the door to the exam and 2
            // its pointer, on once the exam is taken
            var entry = Inactive(room + "/pointer_exam_on");
            entry.transform.localPosition = new Vector3(0, 0, -3.5f);
            Door(room + "/Exam_door", "Driving_school_exam_place").transform.localPosition = new Vector3(5, 0, 5);
            Point(room + "/Pointer_exam_door", 5, 2, 5);
            school.pointers = new[] { entry, Inactive(room + "/Exam_door"), Inactive(room + "/Pointer_exam_door") };
            school.camera_place = Point(room + "/Camera_place", 0, 2, -1);
            school.camera_place.localRotation = Quaternion.Euler(10, 180, 0);

            // the instructor walks to the exam door; the staff and the visitors idle
            school.anim_male = Anim(room + "/Instructor");
            var walker = school.anim_male.gameObject.AddComponent<Simple_Movement_AI>();
            walker.anim = school.anim_male;
            walker.target_move = Point(room + "/Exam_door_way", 5, 0, 4);
            school.anim_male.transform.localPosition = new Vector3(-2, 0, -2);
            school.head_trigger = Point(room + "/Instructor/Head_trigger", 0, 1.7f, 0);
            school.pos_male = Point(room + "/Pos_male", 1, 0, -2);
            school.anim_workers = new[] { Idler(room + "/Worker_0") };
            // 0-2 sitting visitors, 3 and 4 a talking pair moved together, 5 one more, 6 one on the phone
            string[] visitors = { "Visitor_0", "Visitor_1", "Visitor_2", "Pair/Visitor_3", "Pair/Visitor_4", "Visitor_5", "Visitor_6" };
            school.anim_visitors = new Animator[visitors.Length];
            for (int i = 0; i < visitors.Length; i++) school.anim_visitors[i] = Idler(room + "/" + visitors[i]);
            school.visitor_random_points = new[] { Point(room + "/Visitor_point_0", -3, 0, 2), Point(room + "/Visitor_point_1", 3, 0, 2) };

            LicencePanel(school, room + "/Panel_licences");
            Room("Driving_school_exam_place", ExamPlace);
        }

        static Animator Idler(string path)
        {
            Add<Idle_AI>(path);
            return Anim(path);
        }

        /// <summary>The licence panel: a row a licence (its name, icon, cost or admittance, and
        /// what it needs), the admittance question and the buy button that goes to the row tapped.</summary>
        static void LicencePanel(Driving_School_room school, string panel)
        {
            school.ui_panel_driving_school_room = Add<RectTransform>(panel);
            school.licences = Serialization.NewArray<Driving_School_room.Driving_school_licence>(Licences.Length);
            for (int i = 0; i < Licences.Length; i++)
            {
                string row = panel + "/Licence_" + i;
                var l = school.licences[i];
                l.name = l.id_licence = Licences[i].id;
                l.text_id_licence = Label(row + "/Name");
                l.sprite_licence = Art("Licence_" + Licences[i].id);
                l.icon_licence = Img(row + "/Icon");
                l.cost = Licences[i].cost;
                l.text_cost = Label(row + "/Cost");
                l.need_lvl = Licences[i].lvl;
                l.id_element_licence_need = Licences[i].need;
                l.text_need_lvl = Label(row + "/Need/Lvl");
                l.text_need_id_licence = Label(row + "/Need/Licence");
                l.icon_need_licence = Img(row + "/Need/Icon");
            }
            school.text_question = Label(panel + "/Question/Text");
            school.text_cost_licence = Label(panel + "/Question/Cost");
            school.button_no = Add<Button>(panel + "/Question/Button_no");
            school.button_yes = Add<Button>(panel + "/Question/Button_yes");
            school.anim_button_buy = Inactive(Anim(panel + "/Button_buy", "buy_button_anim"));
            school.text_buy_button = Label(panel + "/Button_buy/Text");
            school.icon_buy_button = Img(panel + "/Button_buy/Icon");
            school.sprites_icon_buy_button = new[] { Art("Buy"), Art("Admittance") };
            // 4 the admittance (a row's cost once paid, and the buy button's text then), 5 the buy button's text
            school.localization_manager.translates = new[]
            {
                Module("School_title", Label(panel + "/Title")), Module("School_question", school.text_question),
                Module("Negative", Label(panel + "/Question/Button_no/Text")), Module("Positive", Label(panel + "/Question/Button_yes/Text")),
                Module("School_admittance"), Module("School_buy"),
            };
            Inactive(panel);
        }

        static void ExamPlace(string room)
        {
            var exam = Add<Driving_School_exam>(room);
            exam.scr_Warp_Room = Go(room + "/WarpPoint").GetComponent<Warp_Room>();
            exam.point_vehicle = Point(room + "/Point_vehicle", 0, 0, 0);
            exam.requirements = Serialization.NewArray<Driving_School_exam.Driving_school_requirements>(Exams.Length);
            for (int i = 0; i < Exams.Length; i++) Course(exam.requirements[i], room + "/Course_" + i, i);

            // the instructor beside the scooter, and the shot looking at him while he talks
            exam.anim_male = Anim(room + "/Instructor");
            exam.anim_male.transform.localPosition = new Vector3(-2, 0, 1);
            exam.camera_manager.cameras = new[] { Shot(room + "/Camera_intro", exam.anim_male.transform, new Vector3(-1, 1.8f, 4)) };
            exam.sit_pointers = new[] { Go(room + "/Sit_pointer_0").transform, Go(room + "/Sit_pointer_1").transform };
            exam.arrow_one = Add<Look_at>(room + "/Arrow_vehicle");
            // 0 and 1 the scooter exam's lines, 3 and 4 the car's and the truck's (they go on from 2)
            Lines(exam.message_manager, "Exam", 5);

            // the panel with the time and the cones left, and the failed panel
            Add<RectTransform>(room + "/Panel_exam");
            exam.anim_exam_panel = Inactive(Anim(room + "/Panel_exam"));
            exam.text_timer = Label(room + "/Panel_exam/Timer");
            exam.text_cones = Label(room + "/Panel_exam/Cones");
            exam.anim_cones_text = Anim(room + "/Panel_exam/Cones");
            const string failed = "/Exam_failed";
            Add<RectTransform>(room + failed);
            exam.anim_exam_failed = Inactive(Anim(room + failed));
            exam.text_fail_exam = Label(room + failed + "/Title");
            exam.text_fail_question = Label(room + failed + "/Question");
            exam.text_fail_no = Label(room + failed + "/Button_no/Text");
            exam.text_fail_yes = Label(room + failed + "/Button_yes/Text");
            exam.text_fail_description = Label(room + failed + "/Description");
            // 0 and 1 the reasons (cones, time), 6 and 7 the panel's labels
            exam.localization_manager.translates = new[]
            {
                Module("Exam_failed_cones"), Module("Exam_failed_time"), Module("Exam_failed", exam.text_fail_exam),
                Module("Exam_try_again", exam.text_fail_question), Module("Negative", exam.text_fail_no), Module("Positive", exam.text_fail_yes),
                Module("Exam_cones"), Module("Time"),
            };
            ParkingPanel(Inspector<Parking>(exam, "parking"), room + "/Panel_parking");
        }

        /// <summary>A course: its waypoints (a slalom; a car course's parking waypoints stand on
        /// its parking places), its cones and its vehicle.</summary>
        static void Course(Driving_School_exam.Driving_school_requirements course, string path, int i)
        {
            var e = Exams[i];
            course.name = e.vehicle;
            course.time = e.time;
            course.cones = e.cones;
            course.vehicle_prefab = ExamVehicle(e.vehicle, i);
            course.spawn_offset = e.offset;
            course.go_cones = Inactive(path + "/Cones");
            for (int k = 0; k < 4; k++) Point(path + "/Cones/Cone_" + k, k % 2 == 0 ? -4 : 4, 0, 14 + 8 * k);
            course.way_trigger_points = new GameObject[e.points];
            for (int k = 0; k < e.points; k++)
            {
                Point(path + "/Waypoints/Point_" + k, k % 2 == 0 ? -8 : 8, 0, 10 + 8 * k);
                course.way_trigger_points[k] = Inactive(path + "/Waypoints/Point_" + k);
            }
            Inactive(path + "/Waypoints");
            course.parking_places = new GameObject[i == 0 ? 0 : ExamParkings.Length];
            for (int p = 0; p < course.parking_places.Length; p++)
            {
                var place = ParkingPlace(path + "/Parking_" + p, new Vector3(3, 0.2f, i == 1 ? 6 : 9));
                place.transform.localPosition = course.way_trigger_points[ExamParkings[p]].transform.localPosition;
                place.SetActive(false);
                course.parking_places[p] = place;
            }
        }

        /// <summary>An exam vehicle: the scooter is got on from either side; the car and the truck
        /// (whose only door is the driver's) have the wheels the parking rays start from.</summary>
        static GameObject ExamVehicle(string name, int i)
        {
            string path = "Resources/" + name;
            var go = i == 0 ? Prefab(name, typeof(BikeComponents), typeof(BikeControl), typeof(Rigidbody), typeof(BoxCollider))
                : Prefab(name, typeof(CarComponents), typeof(VehicleControl), typeof(Rigidbody), typeof(BoxCollider));
            go.tag = "Vehicle";
            if (i == 0)
            {
                var bike = go.GetComponent<BikeComponents>();
                bike.handleTrigger = Point(path + "/Handle_left", -0.6f, 0.8f, 0);
                bike.handleTriggerRight = Point(path + "/Handle_right", 0.6f, 0.8f, 0);
                return go;
            }
            var car = go.GetComponent<CarComponents>();
            car.handleTrigger = Point(path + "/Handle_left", -1.2f, 1, i == 1 ? 0.5f : 2.5f);
            if (i == 1) car.handleTrigger_right = Point(path + "/Handle_right", 1.2f, 1, 0.5f);
            car.fuel_data.fuel_pp_key = "fuel_" + name;
            // the car's wheels are named as the kit's models, the truck's by their places only
            float x = i == 1 ? 0.8f : 1f, z = i == 1 ? 1.4f : 3f;
            foreach (var wheel in new[] { ("FR", x, z), ("FL", -x, z), ("BR", x, -z), ("BL", -x, -z) })
                Point(path + "/Wheels/" + (i == 1 ? "Whell_lod_" : "") + wheel.Item1, wheel.Item2, 0.4f, wheel.Item3);
            return go;
        }
    }
}
