// The eating contest: a door out of the way of the other places, and the contest's room
// Prefabs/Rooms/Eating_contest (Competition_Eating on its root): the table with the food, the
// seats, the two rivals with their hands, the camera point, the podium and its camera, and the
// panel that goes into the HUD while the contest runs, with the bites to eat, the arrow buttons
// and the scores. The room's pointer zone (Take_Message "EnterCompetition") and the panel's
// buttons (Button_action 0..3 up/right/down/left, Button_exit) are scene data: a room's buttons
// are sent to the room.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void Contest()
        {
            Door("Contest/Door", "Eating_contest").transform.position = new Vector3(-90, 0, 90);
            Room("Eating_contest", ContestRoom);
        }

        static void ContestRoom(string room)
        {
            var contest = Add<Competition_Eating>(room);
            contest.pointer_competition = Go(room + "/Pointer_competition");
            contest.food = Go(room + "/Table/Food");
            contest.food.transform.parent.localPosition = new Vector3(0, 0, 3);
            contest.burger_transform = Point(room + "/Table/Food/Burger", 0, 1, -0.5f);

            // the player's seat and hands, and the camera facing them across the table
            contest.point_player_sit = Point(room + "/Seat_player", 0, 0, 2);
            contest.point_camera = Point(room + "/Camera_point", 0, 2.2f, 5.5f);
            contest.point_camera.localRotation = Quaternion.Euler(20, 180, 0);
            contest.anim_player_ik = Add<Animator>(room + "/Hands_player");
            contest.IK_points = new[] { Point(room + "/Hands_player/Left", -0.2f, 0, 0), Point(room + "/Hands_player/Right", 0.2f, 0, 0) };

            // the rivals: where they wait, their seats, hands and food
            contest.oponents_anim_human = new Animator[2];
            contest.oponents_anim_ik = new Animator[2];
            contest.oponents_point_sit = new Transform[2];
            contest.point_stay_start = new Transform[2];
            contest.oponents_burger_transform = new Transform[2];
            for (int i = 0; i < 2; i++)
            {
                string rival = room + "/Rival_" + i;
                float x = 3 * i - 1.5f;
                contest.oponents_anim_human[i] = Add<Animator>(rival);
                Add<IK_Manager_AI>(rival).pick_Up_Point = Point(rival + "/Hands/Pick_up_point", 0, 1.1f, 0.4f);
                contest.oponents_anim_ik[i] = Inactive(Add<Animator>(room + "/Hands_rival_" + i));
                contest.oponents_point_sit[i] = Point(room + "/Seat_" + i, x, 0, 2);
                contest.point_stay_start[i] = Point(room + "/Rival_start_" + i, 2 * x, 0, 0);
                contest.oponents_burger_transform[i] = Point(room + "/Table/Food/Burger_" + i, x, 1, -0.5f);
            }

            // the podium: the places by rank, their texts, and the camera looking at the winner
            contest.finish_obj = Go(room + "/Podium");
            contest.point_stand = new[] { Point(room + "/Podium/Place_0", 0, 1, 8), Point(room + "/Podium/Place_1", -1.5f, 0.6f, 8), Point(room + "/Podium/Place_2", 1.5f, 0.3f, 8) };
            contest.finish_canvas = Go(room + "/Podium/Canvas");
            contest.Text_finish_position = Texts(room + "/Podium/Canvas/Place_", 3);
            Inactive(room + "/Podium");
            contest.aSource_clapping = Add<AudioSource>(room + "/Audience");
            contest.sprite_record = Art("Record");
            contest.clip_eat = new AudioClip { name = "Eat" };
            contest.camera_manager.cameras = new[]
            {
                Shot(room + "/Camera_podium", Go(room + "/Podium_look").transform, new Vector3(0, 2.5f, 13)),
                Shot(room + "/Camera_briefing", contest.food.transform.parent, new Vector3(4, 2.5f, 0)),
            };
            // 0 the contest's hours, 1 and 2 the briefing
            Lines(contest.message_manager, "Contest", 3);
            ContestPanel(contest, room + "/Panel_competition");
        }

        /// <summary>The panel: the bites to eat (a colour and an arrow each), the arrow buttons,
        /// the floating points, the scores, the countdown and the timer; then the finish.</summary>
        static void ContestPanel(Competition_Eating contest, string panel)
        {
            contest.panel_competition = Add<RectTransform>(panel);
            string play = panel + "/Gameplay";
            contest.panel_gameplay = Go(play);
            contest.images_target = new UnityEngine.UI.Image[5];
            for (int i = 0; i < 5; i++) contest.images_target[i] = Img(play + "/Targets/Target_" + i);
            contest.target_colors = new[] { Color.green, Color.yellow, Color.red, Color.blue };
            contest.target_rotation = new[] { 0f, -90f, 180f, 90f };
            contest.panel_buttons = Go(play + "/Buttons");
            foreach (var button in new[] { "Up", "Right", "Down", "Left" }) Img(play + "/Buttons/Button_" + button);
            contest.text_add_scores = Texts(play + "/Add_score_", 3);
            contest.anim_add_scores = new Animator[3];
            for (int i = 0; i < 3; i++) contest.anim_add_scores[i] = Anim(play + "/Add_score_" + i);
            contest.color_add_scores = new[] { Color.green, Color.red };
            contest.localization_modules = new[]
            {
                Module("Contest_wrong", Label(play + "/Wrong")),
                Module("Contest_you", Label(play + "/Score")),
                Module("Contest_rival", Label(play + "/Score_rival_0"), Label(play + "/Score_rival_1")),
                Module("Contest_record", Label(play + "/Record")),
            };
            contest.text_start_timer = Label(play + "/Countdown");
            contest.timer_manager.text_timer = Label(play + "/Timer/Text");
            contest.timer_manager.time_line = Img(play + "/Timer/Line");
            contest.panel_finish = Inactive(panel + "/Finish");
            Go(panel + "/Finish/Button_exit");
            Inactive(panel);
        }
    }
}
