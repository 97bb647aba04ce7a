// The world around the player: the streamed cells, the traffic car, the trailer,
// the pedestrian and the showroom camera.
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class WorldTests
{
    /// <summary>
    /// Props from cells that are no longer needed are moved here instead of destroyed.
    /// </summary>
    static readonly Vector3 Parked = new Vector3(0, -100, 0);

    /// <summary>
    /// Trees and houses are matched by clone name across all objects, including the parked ones.
    /// </summary>
    static GameObject[] Props()
    {
        return Engine.AllObjects.Where(g => g.name == "Tree(Clone)" || g.name == "House(Clone)").ToArray();
    }

    /// <summary>Each recorded place of these cells has one prop standing on it, every other none.</summary>
    static void AssertLoaded(params int[] cells)
    {
        // A missing prop gives a count of 0 and a duplicate gives 2, so both fail the assert.
        var props = Props();
        foreach (var p in Scenes.StreamedProps)
            Assert.Equal(cells.Contains(p.cell) ? 1 : 0, props.Count(g => g.name == p.name + "(Clone)" && g.transform.position == p.position));
    }

    [Fact]
    public void Crossing_into_a_cell_loads_its_neighbourhood_parks_the_cells_left_and_coming_back_reuses_them()
    {
        using var play = new Play().Start().City();
        // the generator takes the player as its target a second after the start
        play.Do("move Player 175 1000 175", "wait 1.5");
        // With the player 1000 up, no props are standing yet.
        Assert.Empty(Props());

        play.Do("move Player 175 0 175", "wait 0.5");
        AssertLoaded(21, 22, 27, 28);
        foreach (var house in Props().Where(g => g.name == "House(Clone)"))
        {
            // Each house's bench sits at x 3 or -3, and its bin at x -4, 0 or 4.
            Assert.Contains(house.transform.Find("Bench").localPosition.x, new[] { 3f, -3f });
            Assert.Contains(house.transform.Find("Bin").localPosition.x, new[] { -4f, 0f, 4f });
        }

        play.Do("move Player 275 0 175", "wait 0.5");
        // A move of 100 in x shifts the loaded set from cells 21, 22, 27, 28 to 22, 23, 28, 29,
        // and three props end up parked.
        AssertLoaded(22, 23, 28, 29);
        Assert.Equal(3, Props().Count(g => g.transform.position == Parked));

        int made = Props().Length;
        play.Do("move Player 175 0 175", "wait 0.5");
        AssertLoaded(21, 22, 27, 28);
        // The total number of props is unchanged, so going back reuses the parked props instead of
        // making new ones.
        Assert.Equal(made, Props().Length);
    }

    [Fact]
    public void A_cell_left_and_entered_again_before_its_queue_ran_keeps_exactly_its_neighbourhood()
    {
        using var play = new Play().Start().City();
        play.Do("move Player 175 0 175", "wait 1.5");
        // The player leaves and returns before any wait. The result must still be exactly the
        // first neighbourhood, with no doubles.
        play.Do("move Player 275 0 175", "move Player 175 0 175", "wait 0.5");
        AssertLoaded(21, 22, 27, 28);
    }

    [Fact]
    public void The_traffic_car_takes_throttle_and_steering_from_the_traffic_AI_round_its_route()
    {
        using var play = new Play().Start().City();
        var car = play.Get<CarControl>("Traffic_car");
        play.Do("wait 1");
        // Wheel 2 gets a motor torque of 500 / 4.31, about 116.01, and the front wheel is
        // straight.
        Assert.Equal(500 / 4.31f, car.Wheel_coll[2].motorTorque, 2);
        Assert.Equal(0f, car.Wheel_coll[0].steerAngle);

        // at the block's corner the next point is to the right: full steering, 40 degrees
        play.Do("move Traffic_car 119.5 0 -60");
        // Both the wheel collider and the wheel mesh are checked, so the mesh follows the
        // collider's angle.
        Assert.Equal(40f, car.Wheel_coll[0].steerAngle, 2);
        Assert.Equal(40f, car.Wheel_Mesh[1].localEulerAngles.y, 2);

        // turned over: no throttle, the brakes
        car.transform.rotation = Quaternion.Euler(0, 90, 180);
        // With the car upside down, throttle drops to 0 and the brake goes to 1 after 0.1 seconds.
        play.Do("wait 0.1");
        Assert.Equal(0f, car.Wheel_coll[2].motorTorque);
        Assert.Equal(1f, car.brake);
    }

    [Fact]
    public void Key_T_hitches_the_trailer_to_the_truck_in_its_trigger_and_again_unhitches_it()
    {
        using var play = new Play().Start().City();
        var trailer = play.Get<Trailer>("Trailer/Hitch");
        var support = play.Get<BoxCollider>("Trailer/Support");
        var wheel = play.Get<WheelCollider>("Trailer/Wheel_L");
        // Without the truck's connector in the trigger, T changes nothing.
        play.Do("key T");
        Assert.False(trailer.isConnect);
        Assert.Null(play.Get<HingeJoint>("Trailer"));

        play.Do("enter Trailer/Hitch Truck/Trailer_connector", "key T");
        Assert.True(trailer.isConnect);
        // Hitching adds a HingeJoint to the trailer that is bound to the truck's rigidbody. The
        // support box turns off and the wheel turns on; unhitching reverses all three.
        Assert.Same(play.Get<Rigidbody>("Truck"), play.Get<HingeJoint>("Trailer").connectedBody);
        Assert.False(support.enabled);
        Assert.True(wheel.enabled);

        // the connector leaves the trigger and comes back: T still unhitches
        play.Do("exit Trailer/Hitch Truck/Trailer_connector", "enter Trailer/Hitch Truck/Trailer_connector", "key T");
        Assert.False(trailer.isConnect);
        Assert.Null(play.Get<HingeJoint>("Trailer"));
        Assert.True(support.enabled);
        Assert.False(wheel.enabled);
    }

    [Fact]
    public void The_pedestrian_turns_and_walks_toward_the_AI_route_and_is_animated_only_while_seen()
    {
        using var play = new Play().Start().City();
        var man = play.Obj("Pedestrian");
        play.Do("wait 1");
        float turned = man.transform.eulerAngles.y;
        // After one second the pedestrian faces between 10 and 170 degrees, and then it keeps
        // turning further.
        Assert.InRange(turned, 10, 170);
        play.Do("wait 1");
        Assert.True(man.transform.eulerAngles.y > turned);

        play.Do("send Pedestrian OnBecameInvisible");
        // Going out of view stops the Animator and the Look_at, and coming back into view starts
        // both again.
        Assert.False(man.GetComponent<Animator>().enabled);
        Assert.False(play.Get<Look_at>("Pedestrian/Look_at").enabled);
        play.Do("send Pedestrian OnBecameVisible");
        Assert.True(man.GetComponent<Animator>().enabled);
        Assert.True(play.Get<Look_at>("Pedestrian/Look_at").enabled);
    }

    [Fact]
    public void A_pedestrian_picked_up_drops_hit_runs_and_killed_leaves_loot_and_comes_back_at_the_respawn()
    {
        using var play = new Play().Start().City();
        var man = play.Obj("Pedestrian");
        var walker = man.GetComponent<PedestrianController>();
        var anim = man.GetComponent<Animator>();
        var body = man.GetComponent<Rigidbody>();
        play.Do("wait 0.1", "send Pedestrian ApplyDamage 99");
        // The first hit puts the pedestrian in "Drop" with HP 85 and makes it kinematic for about
        // 3.6 seconds. After that it is physical again, with a solid collider.
        Assert.Equal("Drop", anim.CurrentState);
        Assert.Equal(85f, walker.HP_enemy);
        Assert.True(body.isKinematic);
        play.Do("wait 3.6");
        Assert.False(body.isKinematic);
        Assert.False(man.GetComponent<CapsuleCollider>().isTrigger);

        play.Do("send Pedestrian ApplyDamage 70.9");
        Assert.Equal(15f, walker.HP_enemy);
        // The second hit leaves HP 15 and sets bSpeed to 1, which falls to 0.5 after 5.1 seconds.
        Assert.Equal(1f, anim.GetFloat("bSpeed"));
        play.Do("wait 5.1");
        Assert.Equal(0.5f, anim.GetFloat("bSpeed"));

        play.Do("send Pedestrian ApplyDamage 99");
        // The third hit plays "drop_dead". Ten seconds later there is loot where it fell, and the
        // pedestrian is back at RESPAWN with HP 100.
        Assert.Equal("drop_dead", anim.CurrentState);
        var died = man.transform.position;
        play.Do("wait 3.6");
        Assert.True(body.isKinematic, "the body lies still past the drop's end");
        play.Do("wait 6.4");
        Assert.Equal(died, play.Obj("Loot(Clone)").transform.position);
        Assert.Equal(play.Obj("RESPAWN").transform.position, man.transform.position);
        Assert.Equal(100f, walker.HP_enemy);
        Assert.False(body.isKinematic);

        play.Do("send Pedestrian ApplyDamage 100");
        // A 100 hit at full HP plays "dead" rather than "drop_dead".
        Assert.Equal("dead", anim.CurrentState);
    }

    [Fact]
    public void Scrolling_in_the_showroom_brings_its_camera_nearer_or_farther_from_the_turning_platform()
    {
        using var play = new Play().Start().City();
        play.Do("enter Car_dealer Player", "wait 0.1");
        var camera = play.Obj("car_shop(Clone)/Camera_shop").transform;
        var platform = play.Obj("car_shop(Clone)/Platform").transform;
        // Entering the dealer starts the showroom camera 8 from the platform.
        Assert.Equal(8f, Vector3.Distance(camera.position, platform.position), 1);
        play.Do("scroll -1");
        Assert.Equal(13f, Vector3.Distance(camera.position, platform.position), 1);
        // Scroll -1 moves the camera out to 13, and scroll 2 brings it back only to 8.
        play.Do("scroll 2");
        Assert.Equal(8f, Vector3.Distance(camera.position, platform.position), 1);

        float turn = platform.eulerAngles.y;
        play.Do("wait 0.5");
        // The platform turns by itself between frames.
        Assert.NotEqual(turn, platform.eulerAngles.y);
    }
}
