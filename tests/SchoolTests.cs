// The driving school. Its room sells admittance to a licence's exam (DrLicence<i>: 0 none,
// 1 paid, 2 passed, 3 owned) and sends the player through the exam door; the exam place times the
// course through its waypoints, counts the cones knocked down, has the car exams park for 3 s, and
// gives the licence, or fails with its reason and can be tried again.
using System.Globalization;
using Host;
using UnityEngine;
using Xunit;

public class SchoolTests
{
    /// <summary>
    /// The school room's clone, removed once the player goes through its exam door.
    /// </summary>
    const string School = "Driving_school(Clone)";
    /// <summary>
    /// The exam place's clone; the failure panel's choices are sent to it as Button_exam, to try
    /// again or to leave.
    /// </summary>
    const string Exam = "Driving_school_exam_place(Clone)";

    /// <summary>The city with that much money (and those licence states, by index), the player in
    /// the school with its licence panel open.</summary>
    static Play InSchool(int money, params int[] licences)
    {
        var play = new Play().Start();
        PlayerPrefs.SetInt("player_money", money);
        // Licence states are stored before City, so they are in place before the school's panel
        // opens.
        for (int i = 0; i < licences.Length; i++) PlayerPrefs.SetInt("DrLicence" + i, licences[i]);
        // "lecences" is the message that opens the licence panel.
        play.City().Do("enter Warps/Driving_school Player", "wait 0.5", "send " + School + " Take_Message lecences");
        return play;
    }

    /// <summary>The buy button on a row: admittance to its exam bought (or already paid), and the exam taken.</summary>
    static void Admit(Play play, int row)
    {
        // Change_licence picks the row, and Button_event 1 presses buy.
        play.Do("send " + School + " Change_licence " + row, "send " + School + " Button_event 1", "wait 0.1");
    }

    static void TakeExam(Play play, int row)
    {
        Admit(play, row);
        play.Do("enter " + School + "/Exam_door Player", "wait 0.5");
    }

    static string Message(Play play) { return play.Text("Canvas/HUD/Message/Text"); }

    static void Send(Play play, string message, int times = 1)
    {
        // Each send stands for one exam event, such as a waypoint passed or a cone hit.
        for (int i = 0; i < times; i++) play.Do("send " + Exam + " Take_Message " + message);
    }

    /// <summary>A vehicle moved onto a course's parking place.</summary>
    static string OnPlace(Play play, string vehicle, int course, int place)
    {
        // Parking places are numbered within each course.
        var p = play.Obj(Exam + "/Course_" + course + "/Parking_" + place).transform.position;
        return string.Format(CultureInfo.InvariantCulture, "move {0} {1} {2} {3}", vehicle, p.x, p.y, p.z);
    }

    /// <summary>
    /// Each exam has its own spawn_offset from Point_vehicle.
    /// </summary>
    static Vector3 Start(Play play, int exam) { return play.Obj(Exam + "/Point_vehicle").transform.position + play.Get<Driving_School_exam>(Exam).requirements[exam].spawn_offset; }

    [Fact]
    public void Admittance_bought_and_the_car_exam_passed_give_the_licence_owned_on_the_next_start()
    {
        using var play = InSchool(900);
        Assert.True(play.Obj("Canvas/HUD/Money/Panel_licences").activeSelf);
        Assert.Equal("500$", play.Text("Canvas/HUD/Money/Panel_licences/Licence_1/Cost"));
        Admit(play, 1);
        // 900 less the 500$ admittance is 400; licence 1 becomes 1, paid, and exam 1 becomes the
        // current exam.
        Assert.Equal(400, PlayerPrefs.GetInt("player_money"));
        Assert.Equal(1, PlayerPrefs.GetInt("DrLicence1"));
        Assert.Equal(1, PlayerPrefs.GetInt("CurDrivingExam"));
        Assert.False(play.Obj(School + "/Panel_licences").activeSelf);
        // The instructor starts walking once admittance is bought.
        Assert.True(play.Get<Simple_Movement_AI>(School + "/Instructor").isMove);
        play.Do("enter " + School + "/Exam_door Player", "wait 0.5");
        Assert.Null(GameHost.Find(School));

        var car = play.Obj("Exam_car(Clone)");
        // The car stands at exam 1's spawn point.
        Assert.Equal(Start(play, 1), car.transform.position);
        Assert.Equal("Get in behind the wheel", Message(play));
        play.Do("send \"Main Camera\" GetInVehicle @Exam_car(Clone)", "wait 1");
        // One second after the player gets in, the timer reads 1:59.
        Assert.Equal("Time 1:59", play.Text("Canvas/HUD/Money/Panel_exam/Timer"));
        Assert.Equal("Drive through the checkpoints and park where you are shown", Message(play));
        var arrow = play.Cam<UI_element>().scr_arrow;
        Assert.Equal(play.Obj(Exam + "/Course_1/Waypoints/Point_0").transform, arrow.Target);

        // the first parking place: the waypoint is reached only after 3 s on it
        Send(play, "next_way_point", 2);
        // After two waypoints the arrow points at Point_2, the first parking place.
        Assert.Equal(play.Obj(Exam + "/Course_1/Waypoints/Point_2").transform, arrow.Target);
        Assert.True(play.Obj(Exam + "/Course_1/Parking_0").activeSelf);
        play.Do(OnPlace(play, "Exam_car(Clone)", 1, 0), "wait 2.5");
        // 2.5 s on the place is too short; after 3.2 s in all, the arrow moves on to Point_3 and
        // the place is hidden.
        Assert.Equal(play.Obj(Exam + "/Course_1/Waypoints/Point_2").transform, arrow.Target);
        play.Do("wait 0.7");
        Assert.Equal(play.Obj(Exam + "/Course_1/Waypoints/Point_3").transform, arrow.Target);
        Assert.False(play.Obj(Exam + "/Course_1/Parking_0").activeSelf);

        // the last waypoint is the second parking place; then the licence is given
        Send(play, "next_way_point", 8);
        // After the last 8 waypoints, 3.2 s on the second place ends the course.
        play.Do(OnPlace(play, "Exam_car(Clone)", 1, 1), "wait 3.2");
        // The licence is now 2, passed, and the player is out of the car.
        Assert.Equal(2, PlayerPrefs.GetInt("DrLicence1"));
        Assert.True(play.Obj("Canvas/Congratulation").activeSelf);
        Assert.Equal("Driving licence received !", play.Text("Canvas/Congratulation/Description"));
        Assert.Null(play.Obj("Player").transform.parent);
        play.Do("wait 3");
        // 3 s later the licence is 3, owned.
        Assert.Equal(3, PlayerPrefs.GetInt("DrLicence1"));
        play.Do("send Canvas/Congratulation/Button_ok Press", "wait 0.5");
        // OK brings the player back to the school's city door and destroys the exam place and the
        // car.
        Assert.Equal(play.Obj("Warps/Driving_school").transform.position, play.Obj("Player").transform.position);
        Assert.Null(GameHost.Find(Exam));
        Assert.Null(GameHost.Find("Exam_car(Clone)"));
        Assert.Empty(Engine.Errors);

        // A fresh start shows the owned licence on the phone's card: Licence_1 appears, Licence_0
        // does not.
        play.Start().City();
        Assert.True(play.Obj("Canvas/BigMap/Phone/Licences/Card/Front/Licence_1").activeSelf);
        Assert.False(play.Obj("Canvas/BigMap/Phone/Licences/Card/Front/Licence_0").activeSelf);
    }

    [Fact]
    public void Rows_show_the_licence_state_too_little_money_buys_nothing_and_paid_admittance_is_not_paid_again()
    {
        using var play = InSchool(100, 3, 0, 1);
        const string panel = "Canvas/HUD/Money/Panel_licences/Licence_";
        // Row 0 is hidden because that licence is owned (3).
        Assert.False(play.Obj(panel + "0").activeSelf);
        Assert.Equal("500$", play.Text(panel + "1/Cost"));
        // Row 2, paid (1), shows Admittance instead of a price, along with its needs: LVL2 and
        // licence B.
        Assert.Equal("Admittance", play.Text(panel + "2/Cost"));
        Assert.Equal("LVL2", play.Text(panel + "2/Need/Lvl"));
        Assert.Equal("B", play.Text(panel + "2/Need/Licence"));

        Admit(play, 1);
        // 100 is below 500$, so nothing is bought, the licence state and current exam stay as they
        // were, and a message says why.
        Assert.Equal(100, PlayerPrefs.GetInt("player_money"));
        Assert.Equal(0, PlayerPrefs.GetInt("DrLicence1"));
        Assert.Equal(-1, PlayerPrefs.GetInt("CurDrivingExam"));
        Assert.Equal("Not enough money", play.Text("Canvas/HUD/Money/Add"));

        // the truck's exam, paid before: its wheels are named by their places only, and park too
        TakeExam(play, 2);
        // Row 2 was paid before, so taking its exam costs nothing more.
        Assert.Equal(100, PlayerPrefs.GetInt("player_money"));
        Assert.Equal(2, PlayerPrefs.GetInt("CurDrivingExam"));
        Assert.False(play.Obj(Exam + "/Sit_pointer_1").activeSelf, "the truck has no right door");
        play.Do("send \"Main Camera\" GetInVehicle @Exam_truck(Clone)", "wait 0.1");
        Send(play, "next_way_point", 2);
        play.Do(OnPlace(play, "Exam_truck(Clone)", 2, 0), "wait 3.2");
        // The truck parks like the car: 3.2 s on place 0 of course 2 sends the arrow on to
        // Point_3.
        Assert.Equal(play.Obj(Exam + "/Course_2/Waypoints/Point_3").transform, play.Cam<UI_element>().scr_arrow.Target);
    }

    [Fact]
    public void The_scooter_exam_fails_on_the_third_cone_and_is_tried_again_with_more_time_from_the_start()
    {
        using var play = InSchool(200);
        TakeExam(play, 0);
        // The seat pointer stays hidden while the instructor talks; Skip_talk after a second shows
        // it.
        Assert.False(play.Obj(Exam + "/Sit_pointer_0").activeSelf);
        play.Do("wait 1", "send " + Exam + " Skip_talk", "wait 0.1");
        Assert.Equal("Get on the scooter", Message(play));
        Assert.True(play.Obj(Exam + "/Sit_pointer_0").activeSelf);
        Assert.True(play.Cam<PlayerCamera>().enabled);

        Send(play, "Bump_cone"); // not yet on the course
        play.Do("send \"Main Camera\" GetInVehicle @Exam_scooter(Clone)", "wait 0.1");
        Send(play, "Bump_cone", 2);
        // The cone counter counts down: the bump before getting on is not counted, and two bumps
        // leave 1.
        Assert.Equal("Cones: 1", play.Text("Canvas/HUD/Money/Panel_exam/Cones"));
        play.Do("move Exam_scooter(Clone) 70 2000 0");
        // The third bump fails the exam.
        Send(play, "Bump_cone");
        play.Do("wait 0.6");
        // Within 0.6 s the player is off the scooter and the failure panel is up, without its no
        // button.
        Assert.Null(play.Obj("Player").transform.parent);
        Assert.True(play.Obj("Canvas/HUD/Exam_failed").activeSelf);
        Assert.Equal("You knocked down too many cones", play.Text("Canvas/HUD/Exam_failed/Description"));
        Assert.False(play.Obj("Canvas/HUD/Exam_failed/Button_no").activeSelf);

        // Button_exam 1 tries the exam again.
        play.Do("send " + Exam + " Button_exam 1", "wait 0.1");
        // The retry leaves exactly one exam place and one scooter, the scooter back at the start.
        Assert.Single(Engine.AllObjects, g => g.name == Exam);
        Assert.Single(Engine.AllObjects, g => g.name == "Exam_scooter(Clone)");
        Assert.Equal(Start(play, 0), play.Obj("Exam_scooter(Clone)").transform.position);
        Assert.False(play.Obj("Canvas/HUD/Exam_failed").activeSelf);
        play.Do("send " + Exam + " Skip_talk", "send \"Main Camera\" GetInVehicle @Exam_scooter(Clone)", "wait 0.1");
        // The retry gets more time, 0:43, and the cone count starts over at 3.
        Assert.Equal("Time 0:43", play.Text("Canvas/HUD/Money/Panel_exam/Timer"));
        Assert.Equal("Cones: 3", play.Text("Canvas/HUD/Money/Panel_exam/Cones"));
    }

    [Fact]
    public void An_exam_out_of_time_fails_with_its_reason_and_leaving_takes_the_player_out()
    {
        using var play = InSchool(200);
        TakeExam(play, 0);
        // 40.7 s after the player gets on, the time runs out.
        play.Do("send " + Exam + " Skip_talk", "send \"Main Camera\" GetInVehicle @Exam_scooter(Clone)", "wait 40.7");
        Assert.True(play.Obj("Canvas/HUD/Exam_failed").activeSelf);
        Assert.Equal("Time is up", play.Text("Canvas/HUD/Exam_failed/Description"));
        // Admittance stays paid (1) after the failure.
        Assert.Equal(1, PlayerPrefs.GetInt("DrLicence0"));

        // Button_exam 0 leaves: the player is back at the school's door, and the exam place and
        // scooter are destroyed.
        play.Do("send " + Exam + " Button_exam 0", "wait 0.4");
        Assert.Equal(play.Obj("Warps/Driving_school").transform.position, play.Obj("Player").transform.position);
        Assert.Null(GameHost.Find(Exam));
        Assert.Null(GameHost.Find("Exam_scooter(Clone)"));
        Assert.True(play.Cam<GameUI>().enabled);
    }
}
