// The warehouse in the city: a pallet out of a lift, the forklift's forks, the places.
using System.Globalization;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class WarehouseTests
{
    /// <summary>
    /// This is the lift part of the forklift; its Fork_point child marks the tip of the forks.
    /// </summary>
    const string Forks = "Warehouse/Forklift/Lift";

    /// <summary>
    /// The key command is repeated frames times, one Do each. The counts 5, 25, 40 and 160 stand
    /// for how long a key is held.
    /// </summary>
    static void Hold(Play play, string key, int frames)
    {
        for (int i = 0; i < frames; i++) play.Do("key " + key);
    }

    /// <summary>The forklift driven so that its forks stand under a point.</summary>
    static void DriveUnder(Play play, Vector3 p)
    {
        // The forklift is placed 1.8 short of the point in z, at floor height, so the forks rather
        // than the body stand under it. For example, a point at z 10 puts the forklift at z 8.2.
        // InvariantCulture keeps the decimal point a "." so the command parses in any locale.
        play.Do(string.Format(CultureInfo.InvariantCulture, "move Warehouse/Forklift {0} 0 {1}", p.x, p.z - 1.8f));
    }

    static Forklift_obj Pallet(Play play)
    {
        // The first pallet is not there at 4.8 seconds, so 5 seconds is just after it spawns.
        play.Do("wait 5");
        return play.Get<Forklift_obj>("Pallet(Clone)");
    }

    static Transform Place(Play play, Forklift_obj pallet)
    {
        // The pallet's three ids index its stock, then the width row, then the place. That place
        // object is shown while the pallet is gripped.
        return play.Get<Storage_mission>("Warehouse").stocks[pallet.id_stock].stock_places[pallet.id_width].place[pallet.id_place];
    }

    [Fact]
    public void A_pallet_comes_out_of_a_lift_is_gripped_from_under_and_counted_on_its_place()
    {
        using var play = new Play().Start().City();
        var mission = play.Get<Storage_mission>("Warehouse");
        play.Do("wait 4.8");
        Assert.Null(GameHost.Find("Pallet(Clone)"));
        var pallet = Pallet(play);
        // Single asserts that exactly one lift is open, and it throws otherwise. The pallet
        // appears at that lift's spawn point.
        var lift = mission.lifts.Single(l => l.anim.CurrentState == "Open");
        Assert.Equal(lift.spawn_point.position, pallet.transform.position);
        var place = Place(play, pallet);
        Assert.False(place.gameObject.activeSelf);

        // The forks are lowered first, so driving under the pallet grips it and shows its place.
        Hold(play, "L", 25);
        DriveUnder(play, pallet.transform.position);
        Assert.NotNull(pallet.my_rigidbody);
        Assert.True(place.gameObject.activeSelf);

        // Driving 60 away hides the place again. After 5.1 seconds the pallet has lost its
        // rigidbody.
        play.Do("move Warehouse/Forklift 0 0 60");
        Assert.False(place.gameObject.activeSelf);
        play.Do("wait 5.1");
        Assert.Null(pallet.my_rigidbody);

        play.Do("send Warehouse Take_message Place");
        // One Place message leaves 11 free places.
        Assert.Equal(11, mission.all_free_stock_places);
    }

    [Fact]
    public void The_forks_go_down_to_the_floor_and_up_to_maxLift()
    {
        using var play = new Play().Start().City();
        var forklift = play.Get<ForkLift>("Warehouse/Forklift");
        var point = play.Obj(Forks + "/Fork_point").transform;
        Hold(play, "L", 40);
        // The fork point stops 0.085 to 0.105 above the floor while the lift is still above
        // minLift + 0.08.
        Assert.InRange(point.position.y, 0.085f, 0.105f);
        Assert.True(forklift.lift.localPosition.y > forklift.minLift + 0.08f, "the floor stops the forks first");

        Hold(play, "O", 160);
        // 160 presses reach maxLift, overshooting by at most 0.021.
        Assert.InRange(forklift.lift.localPosition.y, forklift.maxLift, forklift.maxLift + 0.021f);
    }

    [Fact]
    public void A_raised_pallet_is_gripped_within_a_unit_above_the_forks_and_let_go_by_lowering()
    {
        using var play = new Play().Start().City();
        var pallet = Pallet(play);
        var place = Place(play, pallet);
        var p = pallet.transform.position;
        // The pallet is lifted to height 1, so lowered forks under it do not grip it until they
        // are raised.
        play.Do(string.Format(CultureInfo.InvariantCulture, "move Pallet(Clone) {0} 1 {1}", p.x, p.z));
        Hold(play, "L", 25);
        DriveUnder(play, p);
        Assert.Null(pallet.my_rigidbody);

        Hold(play, "O", 5);
        Assert.NotNull(pallet.my_rigidbody);
        Assert.True(place.gameObject.activeSelf);
        Hold(play, "O", 5);
        Assert.True(play.Get<ForkLift>("Warehouse/Forklift").lift.localPosition.y > 0.25f, "the cargo's own box does not hold the forks");

        Hold(play, "L", 25);
        Assert.False(place.gameObject.activeSelf);
    }

    [Fact]
    public void The_free_places_count_down_to_zero_and_no_further()
    {
        using var play = new Play().Start().City();
        var mission = play.Get<Storage_mission>("Warehouse");
        mission.all_free_stock_places = 1;
        play.Do("send Warehouse Take_message Place", "send Warehouse Take_message Place", "send Warehouse Take_message Lift");
        // Starting from 1, two Place messages and a Lift message leave 0, not a negative count.
        Assert.Equal(0, mission.all_free_stock_places);
    }
}
