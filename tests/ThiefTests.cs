// The thief's job, taken in the dealer's room: the practice lock and the tutorial burglary,
// the burglary, the lock mini-game and the alarm-code tutorial; and a passenger getting into
// and out of a car.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class ThiefTests
{
    /// <summary>
    /// Names of the objects the game clones at run time: the dealer's room, the tutorial and real
    /// burglaries, and the lock mini-game.
    /// </summary>
    const string Room = "Dealer(Clone)";
    const string Tutorial = "Tuttorial_steal(Clone)";
    const string Mission = "Steal_mission(Clone)";
    const string Game = "Breaking_lock(Clone)";
    /// <summary>
    /// The trunk's Stock trigger is where loot is dropped, using the same pick-up button that takes
    /// it in the house.
    /// </summary>
    const string Trunk = "Hatchback(Clone)/Trunk/Stock";
    const string Button = "send Canvas/PlayerControl/Button_pick_up Press";
    const string Panel = "Canvas/HUD/Money/Steal_panel";

    /// <summary>The city at that hour, the player with his car (unless told) and the thief's
    /// level and experience, in the dealer's room.</summary>
    static Play Dealer(float hour, float exp = 0, int level = 0, int car = 1)
    {
        // Preferences are written after Start and before City, so the city reads them on load; car
        // sets both buy_car_0 and buy_car, so passing 0 leaves the player with no car.
        var play = new Play().Start();
        PlayerPrefs.SetInt("buy_car_0", car);
        PlayerPrefs.SetInt("buy_car", car);
        PlayerPrefs.SetFloat("time_world_h", hour);
        PlayerPrefs.SetFloat("Thiefexp", exp);
        PlayerPrefs.SetInt("Thieflvl", level);
        play.City().Do("enter Warps/Dealer Player", "wait 0.5");
        return play;
    }

    static void Until(Play play, Func<bool> done, float seconds)
    {
        // Polls in 0.1 s steps for at most seconds * 10 steps, stopping early once done is true;
        // with 10 s that is at most 100 waits. The final assert fails with the time limit if the
        // condition never held.
        for (int i = 0; i < seconds * 10 && !done(); i++) play.Do("wait 0.1");
        Assert.True(done(), "waited " + seconds + " s");
    }

    static string Message(Play play) { return play.Text("Canvas/HUD/Message/Text"); }

    /// <summary>A touch on the lock: dragged by d (a pin rises by what the finger goes down),
    /// then let go.</summary>
    static void Touch(Play play, float d)
    {
        // Invariant culture keeps a dot as the decimal mark in the command text; for d = 37.5 the
        // release point is y = 362.5, whatever the machine's locale.
        string y = (400 - d).ToString(CultureInfo.InvariantCulture);
        play.Do("mouse 100 400 down", "mouse 100 " + y + " hold", "mouse 100 " + y + " up");
    }

    /// <summary>Walks into a lock's trigger, lets the game's intro end and sets the pins from
    /// the first on their lines.</summary>
    static Breaking_lock Pick(Play play, string trigger, int pins = int.MaxValue)
    {
        // Entering the trigger opens the game, and Event_anim 1 ends its intro so touches are
        // accepted.
        play.Do("enter " + trigger + " Player", "send " + Game + " Event_anim 1");
        var game = play.Get<Breaking_lock>(Game);
        // Pins are set in order from the first, each dragged by pos_complete - pos_lock_y, the
        // distance still left to its line. The loop stops after the pins asked for, at the end of
        // the array, at the first pin not shown (the array can hold more pins than a lock uses) or
        // once the game reports it is finished.
        for (int i = 0; i < pins && i < game.locks.Length && game.locks[i].skin_lock.gameObject.activeSelf && !game.isFinish; i++)
            Touch(play, game.locks[i].pos_complete - game.locks[i].pos_lock_y);
        // The short wait lets the game react to the last release before the caller checks it.
        play.Do("wait 0.1");
        return game;
    }

    /// <summary>Walks up to a thing in the house and takes it.</summary>
    static void Take(Play play, string loot)
    {
        var at = play.Obj(loot).transform.position;
        // The player is placed exactly on the loot; entering its trigger, pressing pick up and
        // leaving the trigger take it.
        play.Do(string.Format(CultureInfo.InvariantCulture, "move Player {0} {1} {2}", at.x, at.y, at.z), "enter Player " + loot, Button, "exit Player " + loot);
    }

    /// <summary>From the house's way in: takes a thing in the house, goes out, puts it into the trunk.</summary>
    static void Carry(Play play, string house, int thing)
    {
        Take(play, house + "/Loot_" + thing);
        // Out through the house's WarpPoint, then the same enter, press and leave steps on the
        // trunk's Stock put the carried thing in the car.
        play.Do("enter " + house + "/WarpPoint Player", "wait 0.5", "enter Player " + Trunk, Button, "exit Player " + Trunk);
    }

    [Fact]
    public void The_dealer_tries_the_hands_on_a_lock_then_takes_the_player_on_the_tutorial_burglary_and_pays()
    {
        // At 23:00 with no thief experience, Start_mission opens the dealer's first talk and the
        // practice door.
        using var play = Dealer(23);
        play.Do("send " + Room + " Take_message Start_mission", "wait 1");
        Assert.Equal("So you want to work for me? Quiet hands earn good money here.", play.Text("Canvas/HUD/Talking/Text"));
        Assert.True(play.Obj(Room + "/Tutorial_door").activeSelf);
        play.Do("wait 25");
        // The practice lock uses three pins; opening it hides the door, gives 15 experience and
        // opens the New job congratulation, which Button_ok_cong closes.
        var game = Pick(play, Room + "/Tutorial_door/Ray_trigger");
        Assert.Equal(3, game.locks.Count(l => l.skin_lock.gameObject.activeSelf));
        Assert.False(play.Obj(Room + "/Tutorial_door").activeSelf);
        Assert.Equal(15f, PlayerPrefs.GetFloat("Thiefexp"));
        Assert.Equal("0000", PlayerPrefs.GetString("id_complete_aim"));
        Assert.Equal("New job !", play.Text("Canvas/Congratulation/Description"));
        Assert.True(play.Cam<PlayerCamera>().enabled);
        play.Do("send \"Main Camera\" Button_ok_cong");

        // the tutorial: the dealer goes out, the player follows him to the car
        play.Do("send " + Room + " Take_message Start_mission", "wait 0.5");
        // The skip button stays hidden for the whole tutorial and is shown again at the end.
        Assert.Equal("Tonight you come with me. Watch and learn.", play.Text("Canvas/HUD/Talking/Text"));
        Assert.False(play.Obj("Canvas/HUD/Talking/Button_skip").activeSelf);
        // Leaving and re-entering the room's WarpPoint is what takes the player out to the street.
        play.Do("send " + Tutorial + " Take_message Dealer_out", "exit " + Room + "/WarpPoint Player", "enter " + Room + "/WarpPoint Player", "wait 0.5");
        var dealer = play.Obj(Tutorial + "/Dealer").transform;
        Until(play, () => Message(play) == "Get in the car", 10);
        play.Do("send \"Main Camera\" GetInVehicle @Hatchback(Clone)", "send " + Tutorial + " Take_message Dealer_sit_to_car", "wait 4");
        var car = play.Obj("Hatchback(Clone)").transform;
        Assert.Same(car.Find("Sit_left"), dealer.parent);
        Assert.Equal(car.Find("Sit_right").position, dealer.position);
        Assert.Equal("Drive to the house", Message(play));

        // at the house the dealer gets out and leads the player in, to the locked door
        play.Do("move Hatchback(Clone) -124 0 -4", "send " + Tutorial + " Take_message Com_at_house");
        // The car is placed at the house and the arrival message sent directly; Until then waits
        // for the dealer to get out, shown by the house door turning on.
        Until(play, () => play.Obj(Tutorial + "/House_door").activeSelf, 10);
        // Once out of the car the dealer is parented back to the tutorial object.
        Assert.Same(play.Obj(Tutorial).transform, dealer.parent);
        play.Do("move Player -130 0 0", "enter " + Tutorial + "/House_door Player", "wait 0.5", "send " + Tutorial + " Take_message Dealer_at_door");
        Assert.Equal("Pick the lock of the door", Message(play));
        const string house = "House_0(Clone)";
        Pick(play, house + "/Wall_door_trigger_tuttorial/Ray_trigger");
        Assert.Equal("Take the things and carry them to the car", Message(play));
        // The dealer picks up a thing of his own before the player takes anything.
        Until(play, () => play.Get<IK_Manager_AI>(Tutorial + "/Dealer").obj_in_hands, 10);

        // the things go into the car's trunk, the dealer's first
        Take(play, house + "/Loot_0");
        Assert.Equal("Quiet! Don't wake the owners", Message(play));
        play.Do("send " + Tutorial + " Take_message Dealer_exit", "enter " + house + "/WarpPoint Player", "wait 0.5");
        var stock = play.Get<Obj_stock>(Trunk);
        // The dealer's thing goes into the trunk first, so the count is 1 before the player drops
        // Loot_0 in as the second.
        Until(play, () => stock.Count == 1, 10);
        play.Do("enter Player " + Trunk, Button, "exit Player " + Trunk, "wait 3");
        Assert.True(play.Cam<PlayerCamera>().enabled);
        // Loot_1 to Loot_4 are carried one by one, each time walking back through the house door;
        // 2 + 4 = 6 things end up in the trunk.
        for (int i = 1; i < 5; i++)
        {
            play.Do("move Player -130 0 -4", "enter " + Tutorial + "/House_door Player", "wait 0.5");
            Carry(play, house, i);
        }
        Assert.Equal(6, stock.Count);
        Assert.Equal("Get in the car", Message(play));

        // back at the dealer's: the closing talk, then the pay
        play.Do("send \"Main Camera\" GetInVehicle @Hatchback(Clone)", "wait 0.1");
        Assert.Equal("Drive back to the dealer", Message(play));
        // The car is placed at the dealer's, and the 24 s wait covers the closing talk and the
        // pay.
        play.Do("move Hatchback(Clone) 22 0 -42", "send " + Tutorial + " Take_message Car_finish", "wait 24");
        Assert.Null(GameHost.Find(Tutorial));
        Assert.Null(GameHost.Find(house));
        // Worked example: 200 at the start plus the 300$ pay gives 500, and experience goes from
        // 15 to 60; the trunk is emptied and the tutorial and house objects are destroyed.
        Assert.Equal(500, PlayerPrefs.GetInt("player_money"));
        Assert.Equal(60f, PlayerPrefs.GetFloat("Thiefexp"));
        Assert.Equal("300$", play.Text("Canvas/Congratulation/Money"));
        Assert.Equal(0, stock.Count);
        Assert.True(play.Obj("Player").activeSelf);
        Assert.True(play.Obj("Warps/Hotel").activeSelf);
        Assert.False(play.Cam<UI_element>().isMission);
        Assert.True(play.Obj("Canvas/HUD/Talking/Button_skip").activeSelf);
    }

    /// <summary>The burglary taken, the player at the chosen house's door.</summary>
    static string ToTheHouse(Play play)
    {
        // Start_mission picks a house; leaving and re-entering the room's WarpPoint puts the
        // player on the street.
        play.Do("send " + Room + " Take_message Start_mission", "wait 0.1", "exit " + Room + "/WarpPoint Player", "enter " + Room + "/WarpPoint Player", "wait 0.5");
        // Only one of the two house doors is turned on, and its number decides which house to walk
        // to.
        int id = play.Obj(Mission + "/House_door_0").activeSelf ? 0 : 1;
        string door = Mission + "/House_door_" + id;
        var at = Scenes.Houses[id];
        // The player is placed at ground height at the chosen house's position from Scenes.Houses
        // before entering its door.
        play.Do("move Player " + at.x + " 0 " + at.z, "enter " + door + " Player", "wait 0.5");
        // Mission_stealing.id_cops holds the same number as the house whose door is turned on.
        Assert.Equal(id, Mission_stealing.id_cops);
        return door;
    }

    [Fact]
    public void A_burglary_takes_the_loot_from_a_house_to_the_dealer_who_pays_for_it()
    {
        using var play = Dealer(2, 60);
        play.Do("send " + Room + " Take_message Start_mission", "wait 0.1");
        Assert.Equal("Get in your car", Message(play));
        // Exactly one of the two house doors is active after the mission starts.
        Assert.Equal(1, new[] { 0, 1 }.Count(i => play.Obj(Mission + "/House_door_" + i).activeSelf));
        Assert.Same(play.Obj(Mission), play.Cam<UI_element>().mission_obj);
        play.Do("exit " + Room + "/WarpPoint Player", "enter " + Room + "/WarpPoint Player", "wait 0.5");
        // Leaving the room moves the Hatchback to (20, 0, -36) outside the dealer's.
        Assert.Equal(new Vector3(20, 0, -36), play.Obj("Hatchback(Clone)").transform.position);
        play.Do("send \"Main Camera\" GetInVehicle @Hatchback(Clone)", "wait 0.1");
        Assert.Equal("Drive to the marked house", Message(play));
        // The player gets out again so ToTheHouse can walk up to the door.
        play.Do("send \"Main Camera\" GetOutVehicle", "wait 0.1");

        string door = ToTheHouse(play);
        Assert.Equal("Take the things and load them into the car", Message(play));
        string house = "House_" + Mission_stealing.id_cops + "(Clone)";
        Carry(play, house, 0);
        // The 20 s wait comes before going back in for the second thing.
        play.Do("wait 20", "enter " + door + " Player", "wait 0.5");
        Carry(play, house, 1);
        Assert.Equal("2/6", play.Text(Panel + "/Amount"));
        Assert.Equal("$80", play.Text(Panel + "/Money"));
        // Two things out of six give $80 on the panel and leave the noise line between a quarter
        // and 0.6 full.
        Assert.InRange(play.Get<UnityEngine.UI.Image>(Panel + "/Noise/Line").fillAmount, 0.25f, 0.6f);

        play.Do("send \"Main Camera\" GetInVehicle @Hatchback(Clone)", "wait 0.1");
        Assert.Equal("Drive the loot back to the dealer", Message(play));
        play.Do("move Hatchback(Clone) 22 0 -42", "send " + Mission + " Take_message Car_finish", "wait 0.1");
        Assert.Equal("Hand the loot over to the dealer", Message(play));
        Assert.True(play.Obj("Player").activeSelf);
        play.Do("send " + Panel + "/Button_action Press", "wait 0.1");
        // Worked example: handing over the loot pays the $80 shown, 200 + 80 = 280, and adds 30
        // experience, 60 + 30 = 90; the trunk, mission, house and steal panel are then cleared.
        Assert.Equal(280, PlayerPrefs.GetInt("player_money"));
        Assert.Equal(90f, PlayerPrefs.GetFloat("Thiefexp"));
        Assert.Equal("0104", PlayerPrefs.GetString("id_complete_aim"));
        Assert.Equal(0, play.Get<Obj_stock>(Trunk).Count);
        Assert.Null(GameHost.Find(Mission));
        Assert.Null(GameHost.Find(house));
        Assert.Null(GameHost.Find(Panel));
        Assert.False(play.Cam<UI_element>().isMission);
        Assert.True(play.Obj("Warps/Dealer").activeSelf);
    }

    [Fact]
    public void A_burglary_ends_without_pay_on_an_arrest_or_when_the_noise_line_fills()
    {
        // Both endings are run in turn, each with its own game disposed at the end of its pass.
        foreach (bool arrest in new[] { true, false })
        {
            using var play = Dealer(2, 60);
            string door = ToTheHouse(play);
            string house = "House_" + Mission_stealing.id_cops + "(Clone)";
            Carry(play, house, 0);
            // The arrest is sent directly as Take_arrest; the other branch carries three more
            // things, four in all, which fills the noise line.
            if (arrest) play.Do("send " + Mission + " Take_arrest", "wait 0.1");
            else
                for (int i = 1; i < 4; i++)
                {
                    play.Do("enter " + door + " Player", "wait 0.5");
                    Carry(play, house, i);
                }
            Assert.Equal("The burglary failed: the loot is lost", Message(play));
            // Either way nothing is paid: money stays 200, experience stays 60, the trunk is
            // emptied and the hotel warp is active again.
            Assert.Equal(200, PlayerPrefs.GetInt("player_money"));
            Assert.Equal(60f, PlayerPrefs.GetFloat("Thiefexp"));
            Assert.Equal(0, play.Get<Obj_stock>(Trunk).Count);
            Assert.Null(GameHost.Find(Mission));
            Assert.Null(GameHost.Find(Panel));
            Assert.False(play.Get<IK_Manager>("Player").mission);
            Assert.True(play.Obj("Warps/Hotel").activeSelf);
        }
    }

    [Fact]
    public void By_day_the_dealer_sends_the_player_away_until_night()
    {
        // At noon the dealer refuses the job and no mission object is created.
        using var play = Dealer(12, 60);
        play.Do("send " + Room + " Take_message Start_mission", "wait 0.1");
        Assert.Equal("Come back at night, from 23:00 to 6:00", Message(play));
        Assert.Null(GameHost.Find(Mission));
        Assert.False(play.Cam<UI_element>().isMission);
        // After about 8 s the HUD message's animator is in its Message_Disable state.
        play.Do("wait 8.1");
        Assert.Equal("Message_Disable", play.Get<Animator>("Canvas/HUD/Message").CurrentState);
    }

    [Fact]
    public void Without_a_car_the_dealer_gives_the_demands_message_and_no_mission()
    {
        // Passing 0 for car leaves the player with no car, which the dealer reports as unmet
        // demands.
        using var play = Dealer(23, 60, 0, 0);
        play.Do("send " + Room + " Take_message Start_mission", "wait 0.1");
        Assert.Equal("You do not meet the thief's demands yet", Message(play));
        Assert.Null(GameHost.Find(Mission));
        Assert.Null(GameHost.Find(Tutorial));
        Assert.False(play.Cam<UI_element>().isMission);
    }

    [Fact]
    public void A_lock_has_a_pin_a_level_steps_back_on_a_bad_release_and_opens_at_the_last_pin()
    {
        using var play = Dealer(2, 60, 1);
        // The test switches the practice door on itself to reach its lock at level 1.
        play.Obj(Room + "/Tutorial_door").SetActive(true);
        const string trigger = Room + "/Tutorial_door/Ray_trigger";

        // a game closed before the lock opened leaves the lock for another try
        Pick(play, trigger, 0);
        // Closing the game with Event_anim 2 before any pin is set removes the game and leaves the
        // trigger active, without marking it as failed.
        play.Do("send " + Game + " Event_anim 2", "wait 0.1");
        Assert.Null(GameHost.Find(Game));
        Assert.True(play.Obj(trigger).activeSelf);
        Assert.False(play.Get<Ray_trigger_breaking_lock>(trigger).isTuttorial_fail);

        // Leaving the trigger first makes the next enter open the game again.
        play.Do("exit " + trigger + " Player");
        var game = Pick(play, trigger, 2);
        var locks = game.locks;
        // At level 1 the lock uses four pins; only the first two are set by Pick here.
        Assert.Equal(4, locks.Count(l => l.skin_lock.gameObject.activeSelf));
        Assert.True(play.Get<Ray_trigger_breaking_lock>(trigger).load_object);
        Touch(play, 0); // the third pin let go at the bottom: the second is lost again
        Assert.Equal(locks[1].pos_min, locks[1].pos_lock_y);
        // Pins two to four (indices 1 to 3) are set again; after the last one the game finishes,
        // the trigger turns off, the controls show, and 2 s later the game object is gone.
        for (int i = 1; i < 4; i++) Touch(play, locks[i].pos_complete - locks[i].pos_lock_y);
        play.Do("wait 0.1");
        Assert.True(game.isFinish);
        Assert.False(play.Obj(trigger).activeSelf);
        Assert.False(play.Cam<GameUI>().isHide_Controls);
        play.Do("wait 2");
        Assert.Null(GameHost.Find(Game));
    }

    [Fact]
    public void At_level_two_the_alarm_code_comes_first_and_a_wrong_attempt_is_tried_again()
    {
        using var play = Dealer(2, 10, 2);
        const string alarm = Room + "/Alarm_room";
        // At level 2 Start_mission runs the alarm tutorial instead of a burglary; 26 s covers the
        // talk.
        play.Do("send " + Room + " Take_message Start_mission", "wait 26");
        Assert.Null(GameHost.Find(Mission));
        Assert.Equal("Open the door to the alarm", Message(play));
        Pick(play, alarm + "/Door/Ray_trigger");
        Assert.Equal("Disarm the alarm", Message(play));

        // The alarm game is closed right after its intro, which fails the attempt: the failure
        // talk shows, tut_steal is 2 and the alarm trigger stays active for a retry.
        play.Do("wait 2", "enter " + alarm + "/Alarm/Ray_trigger Player", "send " + Game + " Event_anim 1", "send " + Game + " Event_anim 2", "wait 0.1");
        Assert.True(play.Get<Ray_trigger_breaking_lock>(alarm + "/Alarm/Ray_trigger").isTuttorial_fail);
        Assert.Equal("The alarm went off! Try again.", play.Text("Canvas/HUD/Talking/Text"));
        Assert.Equal(2, PlayerPrefs.GetInt("tut_steal"));
        play.Do("send Canvas/HUD/Talking/Button_skip Press", "wait 0.1");
        Assert.True(play.Obj(alarm + "/Alarm/Ray_trigger").activeSelf);

        play.Do("exit " + alarm + "/Alarm/Ray_trigger Player");
        // The alarm lock uses five pins; setting them all brings the success talk, and two skips
        // take tut_steal to 6 and disable the tutorial component.
        Assert.Equal(5, Pick(play, alarm + "/Alarm/Ray_trigger").locks.Count(l => l.skin_lock.gameObject.activeSelf));
        Assert.Equal("Well done, the alarm is off.", play.Text("Canvas/HUD/Talking/Text"));
        play.Do("send Canvas/HUD/Talking/Button_skip Press", "wait 0.1", "send Canvas/HUD/Talking/Button_skip Press", "wait 0.1");
        Assert.Equal(6, PlayerPrefs.GetInt("tut_steal"));
        Assert.False(play.Get<Tuttorial_signalling_code>(alarm).enabled);
        // After the tutorial, Start_mission creates the burglary mission.
        play.Do("send " + Room + " Take_message Start_mission", "wait 0.1");
        Assert.NotNull(GameHost.Find(Mission));
    }

    [Fact]
    public void A_passenger_gets_into_a_car_through_the_statuses_and_out_in_reverse()
    {
        using var play = Dealer(12);
        var car = play.Obj("Hatchback(Clone)").GetComponent<CarComponents>();
        var sit = play.Get<Car_sit_AI>(Room + "/Dealer");
        var anim = sit.GetComponent<Animator>();
        var collider = sit.GetComponent<CapsuleCollider>();
        // The dealer is placed 1 unit along x from the car's right handle, and the sitting
        // component is enabled and started by hand.
        sit.transform.position = car.handleTrigger_right.position + new Vector3(1, 0, 0);
        sit.enabled = true;
        sit.Sit_transition_right(car);

        var statuses = new List<float>();
        // Samples every 0.02 s, seconds * 50 times (250 for 5 s), and records CarStatus only while
        // DriveCar is on and only when it differs from the last recorded value, so the list holds
        // each status once in the order reached.
        void Watch(float seconds)
        {
            for (int i = 0; i < seconds * 50; i++)
            {
                play.Do("wait 0.02");
                if (anim.GetBool("DriveCar") && (statuses.Count == 0 || statuses[^1] != anim.GetFloat("CarStatus"))) statuses.Add(anim.GetFloat("CarStatus"));
            }
        }
        Watch(5);
        // Getting in passes statuses 1 to 4 and ends seated on sitPoint at the right seat
        // position, with the collider off and both car audio sources playing.
        Assert.Equal(new float[] { 1, 2, 3, 4 }, statuses);
        Assert.Equal("Drive Car Right", anim.CurrentState);
        Assert.Same(car.sitPoint, sit.transform.parent);
        Assert.Equal(car.sitPoint_right.position, sit.transform.position);
        Assert.False(collider.enabled);
        Assert.Equal(new[] { true, true }, DriveVehicle.ASource_car.Select(s => s.isPlaying));

        // Out_Transition continues the same list with 5 and 6, then unparents the passenger,
        // clears DriveCar, turns the collider back on and leaves it at the right handle.
        sit.SendMessage("Out_Transition");
        Watch(3);
        Assert.Equal(new float[] { 1, 2, 3, 4, 5, 6 }, statuses);
        Assert.Null(sit.transform.parent);
        Assert.False(anim.GetBool("DriveCar"));
        Assert.True(collider.enabled);
        Assert.Equal(car.handleTrigger_right.position, sit.transform.position);
    }
}
