// The eating contest in its room behind Contest/Door (Competition_Eating), and the player's
// stats it raises (Characteristic).
using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class ContestTests
{
    /// <summary>
    /// Names of the contest room's instance and of the HUD panel the contest shows. Once the
    /// contest ends, that panel is gone from the scene.
    /// </summary>
    const string Room = "Eating_contest(Clone)";
    const string Panel = "Canvas/HUD/Money/Panel_competition";

    /// <summary>The city at that hour, with that record stored (0: never played), the player in the contest's room.</summary>
    static Play Enter(int hour, int record)
    {
        var play = new Play().Start();
        // A record of 0 leaves the key unset, which makes a player who never played. Such a player
        // sees 735 as the record to beat.
        if (record > 0) PlayerPrefs.SetInt("eat_comp_record", record);
        // after the camera's drop onto the player at the start
        play.City().Do("wait 1.5");
        UI_element.Set_World_Time(hour, 30);
        play.Do("enter Contest/Door Player", "wait 0.5");
        return play;
    }

    /// <summary>Presses the arrow of the next bite, or the one after it.</summary>
    static void Bites(Play play, int count, bool right = true)
    {
        var contest = play.Get<Competition_Eating>(Room);
        for (int i = 0; i < count; i++)
        {
            // The current bite is the first target image at full alpha. The index of its colour in
            // target_colors is the arrow to press.
            int arrow = Array.IndexOf(contest.target_colors, contest.images_target.First(t => t.color.a == 1f).color);
            // A wrong press takes the next arrow round, (arrow + 1) % 4, which always differs from
            // the right one; arrow 3 wraps to 0.
            play.Do("send " + Room + " Button_action " + (right ? arrow : (arrow + 1) % 4));
        }
    }

    static void Until(Play play, Func<bool> done)
    {
        // Waits in steps of 0.1 s, at most 800 steps (80 s of game time), and fails if the
        // condition never holds.
        for (int i = 0; i < 800 && !done(); i++) play.Do("wait 0.1");
        Assert.True(done());
    }

    static string Score(Play play) { return play.Text(Panel + "/Gameplay/Score"); }

    [Fact]
    public void A_first_contest_after_the_briefing_sets_a_record_that_pays_150()
    {
        using var play = Enter(19, 0);
        var contest = play.Get<Competition_Eating>(Room);
        var player = play.Obj("Player");
        play.Do("send " + Room + " Take_Message EnterCompetition", "wait 0.2");
        Assert.Equal("Welcome to the eating contest! You have 60 seconds to eat as much as you can.", play.Text("Canvas/HUD/Talking/Text"));
        play.Do("send Canvas/HUD/Talking/Button_skip Press", "wait 0.2");
        Assert.StartsWith("Tap the arrow each bite shows", play.Text("Canvas/HUD/Talking/Text"));
        play.Do("send Canvas/HUD/Talking/Button_skip Press", "wait 0.1");
        Assert.False(play.Obj("Canvas/HUD/Talking").activeSelf);
        Assert.Equal("Record: 735", play.Text(Panel + "/Gameplay/Record"));
        // During the contest the player sits on the seat, the camera stands at the room's camera
        // point, and player input is off.
        Assert.Equal(play.Obj(Room + "/Seat_player").transform.position, player.transform.position);
        Assert.Equal(play.Obj(Room + "/Camera_point").transform.position, Camera.main.transform.position);
        Assert.False(player.GetComponent<ThirdPersonUserControl>().isCanInput);

        // After 3 s of countdown, 74 right bites at 10 points each give 740, which beats the
        // default record of 735.
        play.Do("wait 3");
        Bites(play, 74);
        Assert.Equal("You:\n740", Score(play));
        Until(play, () => contest.finish_canvas.activeSelf);
        Assert.Equal(play.Obj(Room + "/Podium/Place_0").transform.position, player.transform.position);
        Assert.Equal("1.\n740", play.Text(Room + "/Podium/Canvas/Place_0"));

        Until(play, () => !contest.finish_canvas.activeSelf);
        // 350 is the starting 200 plus the 150 record prize. The clock moves to 21, and the
        // contest leaves Fat at 0.73 and Muscles at 0.2.
        Assert.Equal(350, PlayerPrefs.GetInt("player_money"));
        Assert.Equal(740, PlayerPrefs.GetInt("eat_comp_record"));
        Assert.Equal("You set a new record: 740", play.Text("Canvas/Congratulation/Description"));
        play.Do("send \"Main Camera\" Button_ok_cong");
        Assert.Equal("150$", play.Text("Canvas/Congratulation/Money"));
        Assert.Equal(21f, UI_element.time_world_h);
        Assert.Equal(0.73f, PlayerPrefs.GetFloat("Fat"), 3);
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("Muscles"), 3);
        Assert.True(player.GetComponent<ThirdPersonUserControl>().isCanInput);
        Assert.True(play.Cam<PlayerCamera>().enabled);
        Assert.False(play.Cam<GameUI>().isHide_Controls);
        // The contest panel is destroyed, not just hidden.
        Assert.Null(GameHost.Find(Panel));

        // played once, the contest is over for the day: no second briefing
        play.Do("send " + Room + " Take_Message EnterCompetition", "wait 0.2");
        Assert.Equal("The eating contest is held from 19:00 to 21:00. Come back in the evening!", play.Text("Canvas/HUD/Message/Text"));
        Assert.False(play.Obj("Canvas/HUD/Talking").activeSelf);
    }

    [Fact]
    public void A_later_contest_has_no_briefing_right_arrows_feed_wrong_ones_cost_15_and_below_the_record_nothing_is_paid()
    {
        using var play = Enter(20, 735);
        var contest = play.Get<Competition_Eating>(Room);
        var needs = play.Cam<GameUI>().scr_Objectives_manager.needs;
        play.Do("send " + Room + " Take_Message EnterCompetition", "wait 0.2");
        Assert.False(play.Obj("Canvas/HUD/Talking").activeSelf);
        Assert.True(play.Obj(Panel).activeSelf);

        // nothing counts during the countdown, and a miss does not take the score below zero
        play.Do("send " + Room + " Button_action 0", "wait 3");
        Bites(play, 1, false);
        Assert.Equal("You:\n0", Score(play));
        // With hunger at 0.5, one right bite raises the target hunger to about 0.5225.
        Needs.amount_hungry = 0.5f;
        Bites(play, 1);
        Assert.InRange(needs.new_amount_hungry, 0.522f, 0.5231f);
        // Three right bites give 30, and a miss then takes 15 off, shown on the panel as -15.
        Bites(play, 2);
        Assert.Equal("You:\n30", Score(play));
        Bites(play, 1, false);
        Assert.Equal("You:\n15", Score(play));
        Assert.Equal("-15", play.Text(Panel + "/Gameplay/Add_score_1"));

        Until(play, () => contest.finish_canvas.activeSelf);
        // A score of 15 ends in third place. Being below the stored 735, it pays nothing and
        // brings no congratulation, so money stays at 200.
        Assert.Equal("3.\n15", play.Text(Room + "/Podium/Canvas/Place_2"));
        Until(play, () => !contest.finish_canvas.activeSelf);
        Assert.Equal(200, PlayerPrefs.GetInt("player_money"));
        Assert.Equal(735, PlayerPrefs.GetInt("eat_comp_record"));
        Assert.False(play.Obj("Canvas/Congratulation").activeSelf);
        Assert.Equal(21f, UI_element.time_world_h);
        Assert.Equal("0204", PlayerPrefs.GetString("id_complete_aim"));
    }

    [Fact]
    public void Once_played_the_contest_is_held_only_at_19_and_20()
    {
        // A player who never played finds the table set and gets the briefing even at 15.
        using (var first = Enter(15, 0))
        {
            Assert.Equal(Vector3.zero, first.Obj(Room + "/Table/Food").transform.localPosition);
            first.Do("send " + Room + " Take_Message EnterCompetition", "wait 0.2");
            Assert.Equal("Welcome to the eating contest! You have 60 seconds to eat as much as you can.", first.Text("Canvas/HUD/Talking/Text"));
        }

        using var play = Enter(15, 735);
        // Once a record exists, at 15 the food is moved to (0, 0, -10). Entering then gives the
        // hours message and does not build the panel.
        Assert.Equal(new Vector3(0, 0, -10), play.Obj(Room + "/Table/Food").transform.localPosition);
        play.Do("send " + Room + " Take_Message EnterCompetition", "wait 0.1");
        Assert.Equal("The eating contest is held from 19:00 to 21:00. Come back in the evening!", play.Text("Canvas/HUD/Message/Text"));
        Assert.Null(GameHost.Find(Panel));
        // After 6 s the message's animator is in its Message_Disable state.
        play.Do("wait 6");
        Assert.Equal("Message_Disable", play.Get<Animator>("Canvas/HUD/Message").CurrentState);

        // back in the evening: the room is set up again and the contest starts at once
        UI_element.Set_World_Time(19, 30);
        // At 19:30, leaving and re-entering through the warp and the door puts the food back. The
        // contest then goes straight to its countdown, with no briefing.
        play.Do("exit " + Room + "/WarpPoint Player", "enter " + Room + "/WarpPoint Player", "wait 0.5",
            "exit Contest/Door Player", "enter Contest/Door Player", "wait 0.5");
        Assert.Equal(Vector3.zero, play.Obj(Room + "/Table/Food").transform.localPosition);
        play.Do("send " + Room + " Take_Message EnterCompetition", "wait 0.1");
        Assert.False(play.Obj("Canvas/HUD/Talking").activeSelf);
        Assert.Equal("3", play.Text(Panel + "/Gameplay/Countdown"));
    }
}
