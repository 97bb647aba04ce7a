// The first day (First_day_pizza), the aims tutorial (Tut_Aims) and the home SMS
// (Tut_sms_buy_home), loaded by the story manager one after another.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds a game through Play, drives it with command strings such as "wait", "send",
/// "enter" and "toggle", and then checks the stored PlayerPrefs, the UI state and which tutorial
/// objects are in the scene.
/// </summary>
public class TutorialTests
{
    /// <summary>
    /// This is the path prefix of the phone; the icon presses are built by appending "/Icons/..."
    /// to it.
    /// </summary>
    const string Phone = "Canvas/BigMap/Phone";
    const string MapButton = "send Canvas/MiniMap/Button_show_map Press";
    const string Back = "send Canvas/BigMap/Phone/Button_back Press";
    const string Skip = "send Canvas/HUD/Talking/Button_skip Press";
    /// <summary>
    /// The tests use this as the spend that should count only while the player is in the hotel
    /// room.
    /// </summary>
    const string Pay = "send \"Main Camera\" add_Money -9"; // the hotel's bed takes the night's price

    /// <summary>
    /// The mission is written after Start and before City, so it is already stored when the city is
    /// built, as the stored-state test also relies on.
    /// </summary>
    static Play Story(int mission)
    {
        var play = new Play().Start();
        PlayerPrefs.SetInt("Story_mission", mission);
        return play.City();
    }

    /// <summary>Whether the first day's hand i is showing (it sits on the thing it points at).</summary>
    static bool Hand(Play play, int i) { return play.Cam<UI_element>().tut_radar_objects[i].Find("Hand_" + i).gameObject.activeSelf; }

    /// <summary>
    /// This reads the talking panel's line, and Banner below reads the HUD message line; the tests
    /// compare these against the exact tutorial wording.
    /// </summary>
    static string Talk(Play play) { return play.Text("Canvas/HUD/Talking/Text"); }

    static string Banner(Play play) { return play.Text("Canvas/HUD/Message/Text"); }

    /// <summary>
    /// Instantiated mission prefabs carry the "(Clone)" suffix, so finding by that name shows
    /// whether a tutorial is in the scene. GameObject.Find only sees active objects.
    /// </summary>
    static bool Loaded(string mission) { return GameObject.Find(mission + "(Clone)") != null; }

    [Fact]
    public void First_day_runs_from_the_evening_through_the_hotel_to_the_jobs_tab()
    {
        using var play = Story(2);
        Assert.Equal(21f, UI_element.time_world_h); // set to 20:59, and the minute has passed
        Assert.Equal("Deliver a pizza", play.Text("Canvas/MiniMap/Objectives/Aims/Aim_0/Panel/Description"));
        // The first SMS falls between 58 and 60 seconds: it is not there after 58 seconds and is
        // there after 2 more.
        play.Do("wait 58");
        Assert.Equal(0, PlayerPrefs.GetInt("sms_1"));
        play.Do("wait 2");
        Assert.Equal(1, PlayerPrefs.GetInt("sms_1"));
        Assert.Equal(22f, UI_element.time_world_h);
        // The minutes are checked as a range of 5 to 7 rather than an exact value.
        Assert.InRange(UI_element.time_world_m, 5f, 7f);

        // The minimap button opens the big map, the SMS icon is pressed, and the 2.4 second wait
        // lets the message show before hand 0 is checked.
        play.Do(MapButton, "wait 0.1", "send " + Phone + "/Icons/SMS Press", "wait 2.4");
        Assert.True(Hand(play, 0), "back to the phone's icons");
        // The hands go 0, 2, 3, 1 in turn: back, the map icon, the missions marker, then close the
        // map. Each hand only shows after the step before it is done.
        play.Do(Back, "wait 0.1");
        Assert.True(Hand(play, 2), "the phone's map");
        play.Do("send " + Phone + "/Icons/Map Press", "wait 0.1");
        Assert.True(Hand(play, 3), "the legend's missions marker");
        Assert.Equal("Open the map on your phone and turn on the missions marker.", Talk(play));
        play.Do("toggle Canvas/BigMap/Legend/Missions true", "wait 0.1");
        Assert.True(Hand(play, 1), "close the map");
        play.Do(MapButton, "wait 0.1");
        Assert.Equal("It's late and you need some sleep. Go to the hotel and rent a room.", Talk(play));
        // The controls stay hidden while the hotel line is spoken, and pressing skip brings them
        // back.
        Assert.True(play.Cam<GameUI>().isHide_Controls);
        play.Do(Skip, "wait 0.1");
        Assert.False(play.Cam<GameUI>().isHide_Controls);
        Assert.Equal("Go to the hotel", Banner(play));

        play.Do("enter Warps/Hotel Player", "wait 0.5");
        // Entering the hotel warp makes the hotel interior the current temp_room, which is what
        // lets the payment count.
        Assert.NotNull(play.Cam<UI_element>().temp_room.GetComponent<Hotel>());
        Assert.Equal("Rent a room for the night", Banner(play));
        // The second SMS lands between 3 and 3.2 seconds after paying.
        play.Do(Pay, "wait 3");
        Assert.Equal(0, PlayerPrefs.GetInt("sms_2"));
        play.Do("wait 0.2");
        Assert.Equal(1, PlayerPrefs.GetInt("sms_2"));

        // The player takes the same route to the SMS as the first time, and the hands now lead to
        // the jobs tab (4) and then a job's demands (5).
        play.Do(MapButton, "wait 0.1", "send " + Phone + "/Icons/SMS Press", "wait 2.4");
        Assert.True(Hand(play, 0));
        Assert.Equal("Your friend wrote about a job. Open the jobs on your phone.", Talk(play));
        play.Do(Back, "wait 0.1");
        Assert.True(Hand(play, 4), "the jobs");
        play.Do("send " + Phone + "/Icons/Works Press", "wait 2.4");
        Assert.True(Hand(play, 5), "a job's demands");
        play.Do("send \"Main Camera\" Button_phone_works 0", "wait 0.1");
        Assert.Equal("Meet the demands to get promoted and earn more. Close the phone when you are ready.", Talk(play));
        // The mission is still 2 while the phone is open. Closing it on the next line moves it to
        // 3, swaps First_day_pizza for Tut_Aims, and destroys Hand_0, so Find returns null.
        Assert.Equal(2, PlayerPrefs.GetInt("Story_mission"));

        play.Do(MapButton, "wait 0.1");
        Assert.Equal(3, PlayerPrefs.GetInt("Story_mission"));
        Assert.False(play.Cam<GameUI>().isHide_Controls);
        Assert.True(Loaded("Tut_Aims"));
        Assert.False(Loaded("First_day_pizza"));
        Assert.Null(play.Cam<UI_element>().tut_radar_objects[0].Find("Hand_0"));
    }

    [Fact]
    public void First_day_sms_waits_for_ten_off_a_job_or_comes_when_a_reward_closes()
    {
        using var play = Story(2);
        var ui = play.Cam<UI_element>();
        // While on a job, the first SMS is held well past its 60 seconds.
        ui.isMission = true;
        play.Do("wait 62");
        Assert.Equal(0, PlayerPrefs.GetInt("sms_1"));

        // An open reward screen keeps holding it. Only pressing its OK button lets sms_1 arrive,
        // and the clock then reads 22.
        ui.Congratulation(3, 40, 0); // a delivery's reward
        play.Do("wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt("sms_1"));
        play.Do("send \"Main Camera\" Button_ok_cong", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("sms_1"));
        Assert.Equal(22f, UI_element.time_world_h);
    }

    [Fact]
    public void First_day_points_back_to_the_map_when_the_player_strays()
    {
        using var play = Story(2);
        play.Do("wait 60", MapButton, "wait 0.1", "send " + Phone + "/Icons/SMS Press", "wait 2.4");
        // Closing the map right after reading the SMS moves the hint to hand 1, "open the map
        // again", and hides hand 0.
        play.Do(MapButton, "wait 0.1");
        Assert.True(Hand(play, 1), "open the map again");
        Assert.False(Hand(play, 0));
        play.Do(MapButton, "wait 0.1");
        Assert.True(Hand(play, 2));
        play.Do("send " + Phone + "/Icons/Map Press", "toggle Canvas/BigMap/Legend/Missions true", "wait 0.1");
        Assert.True(Hand(play, 1));
        // Turning the marker back off sends the hint from hand 1 back to hand 3.
        play.Do("toggle Canvas/BigMap/Legend/Missions false", "wait 0.1");
        Assert.True(Hand(play, 3), "the marker again");
        Assert.False(Hand(play, 1));
    }

    [Fact]
    public void First_day_counts_only_money_spent_in_the_hotel()
    {
        using var play = Story(2);
        play.Do("wait 60", MapButton, "wait 0.1", "send " + Phone + "/Icons/SMS Press", "wait 2.4", Back, "wait 0.1");
        play.Do("send " + Phone + "/Icons/Map Press", "toggle Canvas/BigMap/Legend/Missions true", "wait 0.1", MapButton, "wait 0.1", Skip, "wait 0.1");
        // Leaving through the room's WarpPoint and stepping on it again clears temp_room, so the
        // payment made after it does not bring sms_2.
        play.Do("enter Warps/Hotel Player", "wait 0.5", "exit Hotel(Clone)/WarpPoint Player", "enter Hotel(Clone)/WarpPoint Player", "wait 0.5");
        Assert.True(play.Cam<UI_element>().temp_room == null);
        play.Do(Pay, "wait 4");
        Assert.Equal(0, PlayerPrefs.GetInt("sms_2"));

        // The player leaves and re-enters the street warp so a fresh room is made. This time the
        // same payment counts.
        play.Do("exit Warps/Hotel Player", "enter Warps/Hotel Player", "wait 0.5", Pay, "wait 4");
        Assert.Equal(1, PlayerPrefs.GetInt("sms_2"));
    }

    [Fact]
    public void Aims_tutorial_shows_the_aim_and_the_mood_then_waits_for_the_big_map()
    {
        using var play = Story(3);
        var o = play.Get<Objectives_manager>("Canvas/MiniMap/Objectives");
        // The needs are held still until the tutorial ends, which is why hunger is unchanged up to
        // the check at 156.
        Assert.False(o.isRemoving_needs, "the needs wait for the tutorial");
        float hungry = Needs.amount_hungry;
        play.Do("wait 3");
        Assert.Equal("Deliver a pizza", play.Text("Canvas/MiniMap/Objectives/Aims/Aim_0/Panel/Description"));
        Assert.Equal("These are your aims. Finish them to lift your mood.", Talk(play));
        play.Do(MapButton, "wait 0.1");
        // The map button has no effect while the aims are being spoken.
        Assert.False(play.Obj("Canvas/BigMap").activeSelf, "the map button is off during the talk");

        // At about 9 seconds the mood icon glows and the minimap circle plays its tutorial
        // animation. By about 37 seconds the glow is off and a hand points at the minimap.
        play.Do("wait 6");
        Assert.True(o.needs.image_mood_glow.enabled);
        Assert.Equal("mood_glow", o.needs.anim_image_mood_glow.CurrentState);
        Assert.Equal("tutorial_circle", play.Get<Animator>("Canvas/MiniMap/Circle").CurrentState);
        play.Do("wait 28");
        Assert.False(o.needs.image_mood_glow.enabled);
        Assert.True(play.Obj("Canvas/MiniMap/Hand").activeSelf);
        Assert.Equal(hungry, Needs.amount_hungry);

        play.Do(MapButton, "wait 0.1");
        Assert.False(play.Obj("Canvas/MiniMap/Hand").activeSelf);
        Assert.Equal("The big map shows your aims in full, and where everything is.", Talk(play));
        play.Do("wait 7");
        Assert.Equal("Close it when you are ready. Good luck!", Talk(play));
        // The tutorial ends between 13.8 and 14.1 seconds after the map opened. Then the mission
        // becomes 4, the needs start draining, and the home tutorial replaces this one.
        play.Do("wait 6.8");
        Assert.Equal(3, PlayerPrefs.GetInt("Story_mission"));
        play.Do("wait 0.3");
        Assert.Equal(4, PlayerPrefs.GetInt("Story_mission"));
        Assert.True(o.isRemoving_needs);
        Assert.True(Loaded("Tut_sms_buy_home"));
        Assert.False(Loaded("Tut_Aims"));
        Assert.Null(Host.GameHost.Find("Canvas/MiniMap/Circle"));
        // The map is closed and one second passes, which is enough to see hunger fall.
        play.Do(MapButton, "wait 1");
        Assert.True(Needs.amount_hungry < hungry, "the needs drain");
    }

    [Fact]
    public void Home_sms_comes_after_thirty_seconds_and_reading_it_marks_the_beach_and_the_houses()
    {
        using var play = Story(4);
        // The home SMS lands between 32.5 and 33.5 seconds after the start, and the mission stays
        // at 4 until it is read.
        play.Do("wait 32.5");
        Assert.Equal(0, PlayerPrefs.GetInt("sms_3"));
        play.Do("wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("sms_3"));
        Assert.Equal(4, PlayerPrefs.GetInt("Story_mission"));

        play.Do(MapButton, "wait 0.1", "send " + Phone + "/Icons/SMS Press", "wait 0.1");
        // Reading it advances the mission to 5, marks map statuses 2 and 3, and removes the
        // tutorial in the same step.
        Assert.Equal(5, PlayerPrefs.GetInt("Story_mission"));
        Assert.Equal(1, PlayerPrefs.GetInt("map_status_2"));
        Assert.Equal(1, PlayerPrefs.GetInt("map_status_3"));
        Assert.False(Loaded("Tut_sms_buy_home"));
    }

    [Fact]
    public void Home_sms_goes_on_by_the_state_stored_at_start()
    {
        using (var play = new Play().Start())
        {
            PlayerPrefs.SetInt("Story_mission", 4);
            PlayerPrefs.SetInt("b_home", 1); // a home already bought: no SMS, no marks
            play.City();
            Assert.Equal(5, PlayerPrefs.GetInt("Story_mission"));
            Assert.False(Loaded("Tut_sms_buy_home"));
            Assert.Equal(0, PlayerPrefs.GetInt("map_status_2"));
        }
        using (var play = new Play().Start())
        {
            PlayerPrefs.SetInt("Story_mission", 4);
            PlayerPrefs.SetInt("sms_3", 1); // sent before the game was closed: read at once
            play.City();
            play.Do(MapButton, "wait 0.1", "send " + Phone + "/Icons/SMS Press", "wait 0.1");
            Assert.Equal(5, PlayerPrefs.GetInt("Story_mission"));
            Assert.Equal(1, PlayerPrefs.GetInt("map_status_3"));
        }
    }

    [Fact]
    public void Home_sms_waits_while_on_a_job_and_is_dropped_when_a_home_was_bought_meanwhile()
    {
        using var play = Story(4);
        // While on a job the SMS is held; it is still not sent after 40 seconds.
        play.Cam<UI_element>().isMission = true;
        play.Do("wait 40");
        Assert.Equal(0, PlayerPrefs.GetInt("sms_3"));
        play.Cam<UI_element>().isMission = false;
        play.Do("wait 0.1");
        // The home is bought after the job ends but before the SMS goes out. The SMS is then
        // dropped, the mission still moves on to 5, and no map marks are set.
        PlayerPrefs.SetInt("b_home", 1);
        play.Do("wait 3.1");
        Assert.Equal(0, PlayerPrefs.GetInt("sms_3"));
        Assert.Equal(5, PlayerPrefs.GetInt("Story_mission"));
        Assert.Equal(0, PlayerPrefs.GetInt("map_status_2"));
        Assert.False(Loaded("Tut_sms_buy_home"));
    }
}
