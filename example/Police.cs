// The police: at each house of the burglary (Steal_mission), two officers posted at random
// on the door's cop points, with their voices, shadows and tickets on the player; the player's
// ticket; the cars' bodies, which an officer's look meets, and the camera's place by their driver's
// door; the Wasted screen with its texts; the police station, where the arrested player and his
// car are let go. The officers' voice timer is the one the serializer gives them. The officers'
// animation events (Interaction_sound, Event_anim 0 the cuffs, -1 on the ground, 1 the last) and
// the screen's (First_Slow, Second_Slow, Check, Arest) are scene data.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The police station, where the arrested player is let go.</summary>
        public static readonly Vector3 Station = new Vector3(90, 0, -10);

        static void Police()
        {
            var player = Go("Player").transform;
            var ticket = Add<Ticket_system>("Player");
            for (int i = 0; i < Houses.Length; i++)
            {
                string door = "Resources/Steal_mission/House_door_" + i;
                var points = Go(door).GetComponent<Warp_Room_stealing>().cop_points;
                for (int k = 0; k < points.Length; k++)
                {
                    // a post faces the door
                    points[k].localRotation = Quaternion.LookRotation(-points[k].localPosition);
                    Officer(door + "/Officer_" + k, points[k], player, ticket);
                }
            }
            foreach (var name in Vehicles) if (Go("Resources/" + name).GetComponent<CarComponents>()) CarBody("Resources/" + name);
            WastedScreen();
        }

        /// <summary>An officer posted on one of the door's cop points, watching about 20 m round.</summary>
        static void Officer(string path, Transform post, Transform player, Ticket_system target)
        {
            var go = Go(path, typeof(Animator), typeof(Rigidbody), typeof(CapsuleCollider));
            go.transform.localPosition = post.localPosition;
            go.transform.localRotation = post.localRotation;
            var body = go.GetComponent<CapsuleCollider>();
            body.center = new Vector3(0, 0.9f, 0);
            body.height = 1.8f;
            body.radius = 0.3f;
            var police = go.AddComponent<Police_Movement_AI>();
            police.target_move = player;
            police.target_look = player;
            police.detect_distance = 400;
            police.aSource = go.AddComponent<AudioSource>();
            police.aSource_voice = Add<AudioSource>(path + "/Voice");
            police.shadow = Go(path + "/Shadow");
            police.shadow_land = Inactive(path + "/Shadow_land");
            police.ticket_system = go.AddComponent<Ticket_system>();
            police.ticket_system.isTicket_person = true;
            police.ticket_system.tickets.Add(target);
        }

        static void CarBody(string car)
        {
            var body = Go(car).GetComponent<BoxCollider>();
            body.center = new Vector3(0, 0.75f, 0);
            body.size = new Vector3(1.8f, 1.5f, 4.4f);
            var view = Point(car + "/Camera_get_in_left", -3, 1.6f, 1.5f);
            view.localRotation = Quaternion.Euler(10, 120, 0);
            Go(car).GetComponent<CarComponents>().camera_get_in_left = view;
        }

        static void WastedScreen()
        {
            const string root = "Canvas/Wasted";
            var wasted = Add<Wasted>(root);
            wasted.Text_Wasted = Label(root + "/Text");
            wasted.GamePlay = Go("Canvas/GamePlay");
            Go("Police_station").transform.position = Station;
            wasted.posPlayer_after_arrest = Point("Police_station/Release_player", 0, 0, -4);
            wasted.posPlayer_after_arrest.rotation = Quaternion.Euler(0, 180, 0);
            wasted.posCar_arrest = Point("Police_station/Release_car", 6, 0, -4);
            Add<Text_localizator>(root).localization_modules = new[] { Module("Wasted_arrest", Label(root + "/Arrest")) };
        }
    }
}
