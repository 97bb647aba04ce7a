// The garbage truck, a shift started at the depot's gate: the truck parks at the lit bins
// (Parking's rays on the parking places), the player drags each container (Pull_up_object through
// IK_Manager) onto the load zone behind it, full loads go to the dump.
using System.Globalization;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarbageTests
{
    const string Job = "Garbage_job(Clone)";
    const string Truck = "Garbage_car(Clone)";
    const string Button = "Canvas/PlayerControl/Button_pick_up";

    /// <summary>The city with the pizza job's first level (the depot's demand), the shift started at
    /// the gate and its talk skipped.</summary>
    static Play StartShift(int level)
    {
        var play = new Play().Start();
        // Pizza_deliverylvl 1 meets the depot's demand; without it the gate makes no job, as the
        // last test shows. Garbagerlvl picks the shift: level 20 gives 109 s and level 40 gives 29
        // s.
        PlayerPrefs.SetInt("Pizza_deliverylvl", 1);
        PlayerPrefs.SetInt("Garbagerlvl", level);
        play.City().Do("enter Depot/Gate Player", "wait 0.5", "send Canvas/HUD/Talking/Button_skip Press", "wait 0.1");
        return play;
    }

    static string Message(Play play) { return play.Text("Canvas/HUD/Message/Text"); }

    static int[] LitBins(Play play)
    {
        // Indices of the bins whose Parking marker is active. Scenes.GarbageBins gives both the
        // bin count and their positions.
        return Enumerable.Range(0, Scenes.GarbageBins.Length).Where(k => play.Obj(Job + "/Points/point_" + k + "/Parking").activeSelf).ToArray();
    }

    /// <summary>
    /// InvariantCulture keeps the decimal point a dot in the move command, and y is always 0.
    /// </summary>
    static string Move(string path, Vector3 p) { return string.Format(CultureInfo.InvariantCulture, "move {0} {1} 0 {2}", path, p.x, p.z); }

    static string GetIn() { return "send \"Main Camera\" GetInVehicle @" + Truck; }

    /// <summary>The truck parked on a bin's place; the player is set down beside it.</summary>
    static void Park(Play play, int bin)
    {
        // Gets in, puts the truck on the bin and tells the job with Take_Message and the bin's
        // index, then waits past the 3 s of parking.
        play.Do(GetIn(), "wait 0.1", Move(Truck, Scenes.GarbageBins[bin]), "send " + Job + " Take_Message " + bin, "wait 3.2");
    }

    static string Container(int bin) { return Job + "/Points/point_" + bin + "/Garbage_container"; }

    static void TakeContainer(Play play, int bin)
    {
        // Puts the player in the container's trigger and presses the pick-up button.
        play.Do("enter Player " + Container(bin), "send " + Button + " Press", "wait 0.1");
    }

    static void Load(Play play, int bin)
    {
        // Moves the container onto the truck's Parking_place, then waits 3.2 s and 1.1 s before
        // the load is checked.
        play.Do(Move(Container(bin), play.Obj(Truck + "/Parking_place").transform.position), "wait 3.2", "wait 1.1");
    }

    static int Seconds(Play play)
    {
        // The second space-separated field of the timer text is read as minutes:seconds, so "1:49"
        // gives 60 + 49 = 109.
        var time = play.Text("Canvas/HUD/Money/Timer/Text").Split(' ')[1].Split(':');
        return int.Parse(time[0]) * 60 + int.Parse(time[1]);
    }

    [Fact]
    public void Four_bins_fill_the_truck_the_dump_pays_for_the_load_and_the_shift_pays_at_its_end()
    {
        using var play = StartShift(20);
        Assert.Equal(109, Seconds(play));
        Assert.Equal("Get in the garbage truck", Message(play));
        var bins = LitBins(play);
        Assert.Equal(4, bins.Length);
        // Each lit bin carries one radar target, so there are four here and one fewer after a
        // load.
        Assert.Equal(4, Engine.AllObjects.Count(g => g.name == "Radar_Target___Garbage_container"));

        // parking counts only with the four wheels on the place, for 3 s
        play.Do(GetIn(), "wait 0.1", Move(Truck, Scenes.GarbageBins[bins[0]] + new Vector3(0, 0, 5)), "send " + Job + " Take_Message " + bins[0], "wait 3.2");
        Assert.Equal("Drive to a lit bin and park on its place", Message(play));
        Assert.EndsWith(" %", play.Text("Canvas/HUD/Money/Panel_parking/Text"));
        // On the place the truck counts as parked: the player is set down outside it, unparented,
        // and getting in again fails while the container is due.
        play.Do(Move(Truck, Scenes.GarbageBins[bins[0]]), "wait 3.2");
        Assert.Equal("Take the container", Message(play));
        var player = play.Obj("Player");
        Assert.True(player.activeSelf);
        Assert.Null(player.transform.parent);
        play.Do(GetIn(), "wait 0.1");
        Assert.False(play.Cam<VehicleCamera>().enabled);

        // the player drags the container by its side, both hands on it; dropped short of the zone, it is to be taken again
        var hands = play.Get<IK_Manager>("Player");
        var container = play.Obj(Container(bins[0])).transform;
        // Taking the container turns both IK hands on and aims the left one at Side_0/Hand_L. It
        // also puts the player at Side_0, joins the container to the player's Rigidbody with a
        // HingeJoint and halves the walking speed. The container stays under its point.
        TakeContainer(play, bins[0]);
        Assert.True(hands.is_Pick_Up && hands.isEnable_hand);
        Assert.Same(container.parent, play.Obj(Job + "/Points/point_" + bins[0]).transform);
        Assert.Equal(container.Find("Side_0/Hand_L"), hands.IK_Goal_Stealing_LH);
        Assert.Equal(container.Find("Side_0").position, player.transform.position);
        Assert.Same(player.GetComponent<Rigidbody>(), container.GetComponent<HingeJoint>().connectedBody);
        Assert.Equal(0.5f, player.GetComponent<ThirdPersonUserControl>().move_multipler);
        Assert.Equal("Roll the container onto the place behind the truck", Message(play));
        // A second press drops it: the joint is removed, speed is back to 1, and the message asks
        // again to take it.
        play.Do("send " + Button + " Press", "wait 0.1");
        Assert.False(hands.is_Pick_Up || hands.isEnable_hand);
        Assert.Null(container.GetComponent<HingeJoint>());
        Assert.Equal(1f, player.GetComponent<ThirdPersonUserControl>().move_multipler);
        Assert.Equal("Take the container", Message(play));

        TakeContainer(play, bins[0]);
        // One load of four: fill 0.25, 10 s added, the container's garbage hidden and one radar
        // target fewer.
        Load(play, bins[0]);
        Assert.False(hands.is_Pick_Up);
        Assert.False(play.Obj(Container(bins[0]) + "/Garbage").activeSelf);
        Assert.Equal(0.25f, play.Get<Image>("Canvas/HUD/Money/Timer/Load/Fill").fillAmount);
        Assert.Equal("+10 sec", play.Text("Canvas/HUD/Money/Timer/Add_time"));
        Assert.Equal(3, Engine.AllObjects.Count(g => g.name == "Radar_Target___Garbage_container"));
        // The remaining three bins take the fill to 1.
        foreach (var bin in bins.Skip(1))
        {
            Park(play, bin);
            TakeContainer(play, bin);
            Load(play, bin);
        }
        Assert.Equal(1f, play.Get<Image>("Canvas/HUD/Money/Timer/Load/Fill").fillAmount);

        play.Do(GetIn(), "wait 0.1");
        Assert.Equal("The truck is full: drive to the dump", Message(play));
        // The dump pays 440 for the load on the timer's display and resets the fill, and all four
        // bins light again. Player money stays 200 until the shift ends.
        play.Do(Move(Truck, Scenes.GarbageDump), "wait 3.8");
        Assert.Equal("Earned: 440$", play.Text("Canvas/HUD/Money/Timer/Money"));
        Assert.Equal(0f, play.Get<Image>("Canvas/HUD/Money/Timer/Load/Fill").fillAmount);
        Assert.Equal(4, LitBins(play).Length);
        Assert.Equal(200, PlayerPrefs.GetInt("player_money"));

        // at the end of the time the last load goes to the dump, and the shift is paid
        play.Do(Move(Truck, Scenes.TruckStart), "wait " + (Seconds(play) + 1));
        Assert.Equal("Time is up: take the load to the dump", Message(play));
        play.Do(Move(Truck, Scenes.GarbageDump), "wait 4");
        // 200 + 440 = 640 at the end, plus 35 Garbagerexp. The job and truck are destroyed and the
        // gate shows again.
        Assert.Equal(640, PlayerPrefs.GetInt("player_money"));
        Assert.Equal(35f, PlayerPrefs.GetFloat("Garbagerexp"));
        Assert.Equal("0102", PlayerPrefs.GetString("id_complete_aim"));
        Assert.True(play.Obj("Canvas/Congratulation").activeSelf);
        Assert.Null(GameHost.Find(Job));
        Assert.Null(GameHost.Find(Truck));
        Assert.True(play.Obj("Depot/Gate").activeSelf);
        Assert.False(play.Cam<UI_element>().isMission);
    }

    [Fact]
    public void A_skip_as_the_intro_has_started_the_shift_changes_nothing()
    {
        using var play = new Play().Start();
        PlayerPrefs.SetInt("Pizza_deliverylvl", 1);
        // the intro starts the shift after 6 s, the talk shows a moment longer
        play.City().Do("enter Depot/Gate Player", "wait 6.04");
        Assert.Equal(4, LitBins(play).Length);
        int seconds = Seconds(play);
        // The late skip relights nothing and doesn't restart the timer, which loses at most 1 s.
        play.Do("send Canvas/HUD/Talking/Button_skip Press", "wait 0.1");
        Assert.Equal(4, LitBins(play).Length);
        Assert.InRange(Seconds(play), seconds - 1, seconds);
        Assert.False(play.Obj("Canvas/HUD/Talking").activeSelf);
    }

    [Fact]
    public void A_shift_out_of_time_with_nothing_loaded_fails_and_is_tried_again_with_one_truck()
    {
        using var play = StartShift(40);
        // Level 40 gives 29 s, and waiting 32 s fails the shift: the truck is back at TruckStart
        // and nothing is paid.
        Assert.Equal(29, Seconds(play));
        play.Do("wait 32");
        Assert.True(play.Obj("Canvas/HUD/Money/Failed").activeSelf);
        Assert.Equal(Scenes.TruckStart, play.Obj(Truck).transform.position);
        Assert.Equal(200, PlayerPrefs.GetInt("player_money"));

        // Button_click 1 retries, leaving exactly one truck and one job and the timer back at 29.
        play.Do("send " + Job + " Button_click 1", "wait 0.6", "send Canvas/HUD/Talking/Button_skip Press", "wait 0.1");
        Assert.Single(Engine.AllObjects, g => g.name == Truck);
        Assert.Single(Engine.AllObjects, g => g.name == Job);
        Assert.Equal(4, LitBins(play).Length);
        Assert.Equal(29, Seconds(play));

        // out of time in the truck: the player is set down and cannot get back in
        play.Do(GetIn(), "wait 33");
        Assert.Null(play.Obj("Player").transform.parent);
        Assert.True(play.Obj("Canvas/HUD/Money/Failed").activeSelf);
        play.Do(GetIn(), "wait 0.1");
        Assert.False(play.Cam<VehicleCamera>().enabled);

        // Button_click 0 gives up: the job and truck are destroyed, the gate shows, and money is
        // unchanged.
        play.Do("send " + Job + " Button_click 0", "wait 0.1");
        Assert.Null(GameHost.Find(Job));
        Assert.Null(GameHost.Find(Truck));
        Assert.True(play.Obj("Depot/Gate").activeSelf);
        Assert.False(play.Cam<UI_element>().isMission);
        Assert.Equal(200, PlayerPrefs.GetInt("player_money"));
    }

    [Fact]
    public void The_depot_takes_a_new_driver_only_once_the_demands_are_met_and_with_energy_and_food()
    {
        using var play = new Play().Start().City();
        // Without Pizza_deliverylvl the gate makes no job and shows the demand message, whose
        // Animator is in Message_Disable after 8.1 s.
        play.Do("enter Depot/Gate Player", "wait 0.1");
        Assert.Null(GameHost.Find(Job));
        Assert.Equal("The depot takes you once you meet the job's demands", Message(play));
        play.Do("wait 8.1");
        Assert.Equal("Message_Disable", play.Get<Animator>("Canvas/HUD/Message").CurrentState);

        PlayerPrefs.SetInt("Pizza_deliverylvl", 1);
        // With the demand met, amount_hungry 0.1 still gets no job; at 0.9 the job is made and the
        // gate hides.
        Needs.amount_hungry = 0.1f;
        play.Do("enter Depot/Gate Player", "wait 0.1");
        Assert.Null(GameHost.Find(Job));

        Needs.amount_hungry = 0.9f;
        play.Do("enter Depot/Gate Player", "wait 0.1");
        Assert.NotNull(GameHost.Find(Job));
        Assert.False(play.Obj("Depot/Gate").activeSelf);
        Assert.Equal("Morning! Empty the lit bins into the truck and take full loads to the dump. The fuller the truck, the more you earn.", play.Text("Canvas/HUD/Talking/Text"));
    }
}
