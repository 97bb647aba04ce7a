// The police at the burglary's house: the chase and the arrest on foot, the arrest at the
// car's door, one ticket for two officers; the Wasted screen and the release at the station.
using System.Globalization;
using Host;
using UnityEngine;
using Xunit;

public class PoliceTests
{
    /// <summary>
    /// Clone name of the burglary mission; every house door and officer path below starts with it,
    /// and the released state checks that it is gone.
    /// </summary>
    const string Mission = "Steal_mission(Clone)";
    /// <summary>
    /// The Wasted panel; the messages sent to it drive the slow motion, the gray screen and the
    /// release.
    /// </summary>
    const string Panel = "Canvas/Wasted";

    /// <summary>A burglary at night with that much money, the player out of the dealer's room; the
    /// chosen house's door.</summary>
    static string Burglary(Play play, int money)
    {
        play.Start();
        PlayerPrefs.SetInt("buy_car_0", 1);
        PlayerPrefs.SetInt("buy_car", 1);
        // The hour 2 puts the burglary at night.
        PlayerPrefs.SetFloat("time_world_h", 2);
        PlayerPrefs.SetFloat("Thiefexp", 60);
        PlayerPrefs.SetInt("player_money", money);
        // Exit, then enter again: a door the player has just arrived on acts only on a new step
        // in.
        play.City().Do("enter Warps/Dealer Player", "wait 0.5", "send Dealer(Clone) Take_message Start_mission", "wait 0.1",
            "exit Dealer(Clone)/WarpPoint Player", "enter Dealer(Clone)/WarpPoint Player", "wait 0.5");
        // The mission shows one of its two house doors: door 0 if it is active, otherwise door 1;
        // the officers sit under that door.
        return Mission + "/House_door_" + (play.Obj(Mission + "/House_door_0").activeSelf ? 0 : 1);
    }

    static string Move(string path, Vector3 at)
    {
        // InvariantCulture writes every coordinate with a dot in any culture, so a decimal comma
        // cannot change how the move command is read.
        return string.Format(CultureInfo.InvariantCulture, "move {0} {1} {2} {3}", path, at.x, at.y, at.z);
    }

    /// <summary>The officer's arrest and the screen's animation events, to the release.</summary>
    static void Release(Play play, string officer)
    {
        // The officer's sound and three animation events are sent by hand, in that order;
        // First_Slow then drops time to 0.3.
        play.Do("send " + officer + " Interaction_sound", "send " + officer + " Event_anim 0", "send " + officer + " Event_anim -1",
            "send " + officer + " Event_anim 1", "send " + Panel + " First_Slow", "wait 0.5");
        Assert.Equal(0.3f, Time.timeScale);
        // Second_Slow turns the screen gray.
        play.Do("send " + Panel + " Second_Slow", "wait 0.5");
        Assert.True(play.Cam<GrayscaleEffect>().enabled);
        // After Check and Arest, 7.9 s later the game is frozen at time scale 0 with the panel
        // still up.
        play.Do("send " + Panel + " Check", "send " + Panel + " Arest", "wait 7.9");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(play.Obj(Panel).activeSelf);
        // The panel closes a little later; up to ten waits of 0.02 s, 0.2 s at most, leave room
        // without needing an exact moment.
        for (int i = 0; i < 10 && play.Obj(Panel).activeSelf; i++) play.Do("wait 0.02");
        Assert.False(play.Obj(Panel).activeSelf);
    }

    /// <summary>What every release leaves: the player on foot at the station with the controls,
    /// the fine, the clock at 9:59, the burglary over without pay.</summary>
    static void Released(Play play, int money)
    {
        var player = play.Obj("Player");
        Assert.True(player.activeSelf);
        Assert.Null(player.transform.parent);
        // The player is set down 4 m south of the station point; in the car test the car goes 6 m
        // east of that spot.
        Assert.Equal(Scenes.Station + new Vector3(0, 0, -4), player.transform.position);
        Assert.True(player.GetComponent<ThirdPersonUserControl>().isCanInput);
        Assert.False(player.GetComponent<Rigidbody>().isKinematic);
        // Police_anim back at 0 takes the player out of the arrest pose.
        Assert.Equal(0f, player.GetComponent<Animator>().GetFloat("Police_anim"));
        Assert.True(play.Cam<PlayerCamera>().enabled);
        Assert.False(play.Cam<VehicleCamera>().enabled);
        Assert.False(play.Cam<GameUI>().isHide_Controls);
        Assert.True(play.Obj("Canvas/GamePlay").activeSelf);
        Assert.False(play.Cam<GrayscaleEffect>().enabled);
        Assert.Equal(1f, Time.timeScale);
        // The money left after the $200 fine: 350 becomes 150, and 120 stops at 0.
        Assert.Equal(money, PlayerPrefs.GetInt("player_money"));
        // The clock reads 9:59 whatever the hour of the arrest.
        Assert.Equal(9f, UI_element.time_world_h);
        Assert.Equal(59f, UI_element.time_world_m);
        Assert.Null(GameHost.Find(Mission));
        Assert.Equal("The burglary failed: the loot is lost", play.Text("Canvas/HUD/Message/Text"));
        // The thief experience is still the 60 that Burglary stored, so the failed burglary adds
        // none.
        Assert.Equal(60f, PlayerPrefs.GetFloat("Thiefexp"));
    }

    [Fact]
    public void An_officer_chases_the_player_on_foot_arrests_him_and_the_police_let_him_go_at_the_station_fined()
    {
        using var play = new Play();
        string door = Burglary(play, 350);
        string officer = door + "/Officer_0";
        // A point 4 m south of the door, for the player.
        var at = play.Obj(door).transform.position + new Vector3(0, 0, -4);
        // The officer starts 8 m east of the player: near enough to chase, too far to arrest.
        play.Do(Move("Player", at), Move(officer, at + new Vector3(8, 0, 0)), "wait 0.5");
        var police = play.Get<Police_Movement_AI>(officer);
        Assert.Equal(0.5f, police.GetComponent<Animator>().GetFloat("Forward"));
        // A yaw near 270 turns the officer west, toward the player.
        Assert.InRange(police.transform.eulerAngles.y, 265f, 275f);
        Assert.True(police.aSource_voice.isPlaying);
        Assert.Equal("cop_stop_3", police.aSource_voice.clip.name);
        Assert.False(play.Obj(Panel).activeSelf);

        // At 1 m the officer catches the player.
        play.Do(Move(officer, at + new Vector3(1, 0, 0)), "wait 0.1");
        Assert.Equal("Police_anim", police.GetComponent<Animator>().CurrentState);
        Assert.True(police.GetComponent<Rigidbody>().isKinematic);
        var player = play.Obj("Player");
        Assert.Equal(2, player.GetComponent<Animator>().GetInteger("Police_state"));
        Assert.False(player.GetComponent<ThirdPersonUserControl>().isCanInput);
        // The player is turned to about 90, east, facing the officer.
        Assert.InRange(player.transform.eulerAngles.y, 89f, 91f);
        Assert.True(play.Obj(Panel).activeSelf);
        Assert.Equal("Wasted", play.Text(Panel + "/Text"));
        // The fine shows $200 although the player holds $350.
        Assert.Equal("Arrested by the police: the fine is $200", play.Text(Panel + "/Arrest"));
        Assert.False(play.Obj("Canvas/GamePlay").activeSelf);

        Release(play, officer);
        Released(play, 150);
    }

    [Fact]
    public void An_officer_walks_to_the_driver_door_stops_the_car_and_the_same_release_follows_with_the_fine_down_to_zero()
    {
        using var play = new Play();
        string door = Burglary(play, 120);
        // the officer of the second post faces the car's side
        string officer = door + "/Officer_1";
        var car = play.Obj("Hatchback(Clone)");
        // The car stands 10 m east and 10 m south of the door, and the officer 2.5 m west of the
        // car.
        var at = play.Obj(door).transform.position + new Vector3(10, 0, -10);
        // The player gets in before the car moves, so the arrest happens at the car's door, not on
        // foot.
        play.Do("send \"Main Camera\" GetInVehicle @Hatchback(Clone)", Move("Hatchback(Clone)", at), Move(officer, at + new Vector3(-2.5f, 0, 0)));
        play.Do("wait 0.1");
        var police = play.Get<Police_Movement_AI>(officer);
        // Path point 4 of the car is its driver's door; the officer heads there instead of to the
        // player.
        var driver_door = car.GetComponent<CarComponents>().path_points[4];
        Assert.Same(driver_door, police.target_move);
        Assert.False(play.Obj(Panel).activeSelf);

        // Reaching the door makes the officer a child of the car and turns his AI off.
        play.Do(Move(officer, driver_door.position), "wait 0.1");
        Assert.Same(car.transform, police.transform.parent);
        Assert.False(police.enabled);
        Assert.True(car.GetComponent<Rigidbody>().isKinematic);
        Assert.False(play.Cam<VehicleCamera>().enabled);
        // The camera is placed at the car's left get-in point.
        Assert.Equal(car.GetComponent<CarComponents>().camera_get_in_left.position, Camera.main.transform.position);
        Assert.True(play.Obj(Panel).activeSelf);

        // The officer now hangs under the car, so his path takes the car's name in place of the
        // door's.
        Release(play, officer.Replace(door, "Hatchback(Clone)"));
        // 120 less the $200 fine stops at 0 rather than going below it.
        Released(play, 0);
        Assert.Equal(Scenes.Station + new Vector3(6, 0, -4), car.transform.position);
    }

    [Fact]
    public void An_officer_set_to_patrol_walks_his_points_in_turn_and_leaves_the_player_on_foot_alone()
    {
        using var play = new Play();
        string door = Burglary(play, 350);
        var police = play.Get<Police_Movement_AI>(door + "/Officer_0");
        var points = play.Get<Warp_Room_stealing>(door).cop_points;
        // Setting the patrol fields by hand makes the officer walk the house's cop points.
        police.patrol_point = points;
        police.isPatrol = true;
        police.target_move = points[0];
        // The player is 4 m away, yet the officer standing on points[0] only moves on to
        // points[1].
        play.Do(Move("Player", police.transform.position + new Vector3(0, 0, -4)), Move(door + "/Officer_0", points[0].position), "wait 0.1");
        Assert.Same(points[1], police.target_move);
        Assert.True(police.isPatrol);
        Assert.Equal(0.5f, police.GetComponent<Animator>().GetFloat("Forward"));
    }

    [Fact]
    public void Of_two_officers_only_the_one_holding_the_ticket_arrests_and_the_other_takes_it_once_it_is_given_up()
    {
        using var play = new Play();
        string door = Burglary(play, 350);
        var at = play.Obj(door).transform.position + new Vector3(0, 0, -4);
        var first = play.Get<Police_Movement_AI>(door + "/Officer_0");
        var second = play.Get<Police_Movement_AI>(door + "/Officer_1");
        // The second officer, 2 m west, reaches the player first and takes the ticket.
        play.Do(Move("Player", at), Move(door + "/Officer_1", at + new Vector3(-2, 0, 0)), "wait 0.1");
        Assert.True(second.ticket_system.isCan_interaction);

        // the first comes nearer but waits, as the second holds the ticket
        play.Do(Move(door + "/Officer_0", at + new Vector3(1, 0, 0)), "wait 0.5");
        // The first officer, now at 1 m, has no ticket, stands still and does not arrest.
        Assert.False(first.ticket_system.isCan_interaction);
        Assert.False(first.isMove);
        Assert.Equal(0f, first.GetComponent<Animator>().GetFloat("Forward"));
        Assert.False(play.Obj(Panel).activeSelf);

        // the second walks off and gives it up; the first, back in the chase, takes it
        play.Do(Move(door + "/Officer_1", at + new Vector3(-5, 0, 0)), Move(door + "/Officer_0", at + new Vector3(7, 0, 0)), "wait 0.1");
        // At 5 m the second has given the ticket up; the first, moved out to 7 m, is chasing
        // again.
        Assert.False(second.ticket_system.isCan_interaction);
        // Back at 1 m, the first can now take the ticket and arrest, while the second stays out of
        // the arrest state.
        play.Do(Move(door + "/Officer_0", at + new Vector3(1, 0, 0)), "wait 0.1");
        Assert.True(first.ticket_system.isCan_interaction);
        Assert.Equal("Police_anim", first.GetComponent<Animator>().CurrentState);
        Assert.NotEqual("Police_anim", second.GetComponent<Animator>().CurrentState);
        Assert.True(play.Obj(Panel).activeSelf);
    }
}
