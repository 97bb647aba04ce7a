// The look helpers: the objective marker at the screen's edge, and the player's head turning.
using UnityEngine;
using Xunit;

/// <summary>
/// Drives a city scene through Play and checks two look helpers against Unity's own state.
/// Target_track must hold its indicator just above a target in front of the camera and, once the
/// target is behind, pin it to the bottom edge, larger and without distance text. Head_track must
/// give the player's Animator full look-at weight toward a target ahead and none toward one behind.
/// Each test moves a plain GameObject, then waits so the components update before their state is
/// read.
/// </summary>
public class LookTests
{
    [Fact]
    public void The_objective_marker_follows_its_target_on_screen_and_holds_the_edge_off_it()
    {
        using var play = new Play().Start().City();
        play.Do("wait 2");
        var track = play.Get<Target_track>("Canvas/HUD/Target_track");
        var indicator = play.Obj("Canvas/HUD/Target_track/Indicator").transform;
        // Before any target is set, the indicator's image stays inactive.
        Assert.False(play.Obj("Canvas/HUD/Target_track/Indicator/Image").activeSelf);

        var cam = Camera.main.transform;
        var ahead = new GameObject("Ahead").transform;
        ahead.position = cam.position + cam.forward * 20;
        track.Set_track_target(ahead, play.Obj("Player").transform);
        play.Do("wait 0.1");
        var screen = Camera.main.WorldToScreenPoint(ahead.position);
        // In front, the indicator sits 40 pixels above the target's screen point, to one decimal
        // place.
        Assert.Equal(screen.y + 40, indicator.position.y, 1);
        Assert.Equal(0.3f, indicator.localScale.x);
        Assert.EndsWith(" m", play.Text("Canvas/HUD/Target_track/Indicator/Distance"));

        ahead.position = cam.position - cam.forward * 20;
        play.Do("wait 0.1");
        // Behind the camera, the indicator drops to y 0, the screen's bottom edge, grows from 0.3
        // to 0.7 and hides its distance.
        Assert.Equal(0f, indicator.position.y);
        Assert.Equal(0.7f, indicator.localScale.x);
        Assert.False(play.Obj("Canvas/HUD/Target_track/Indicator/Distance").activeSelf);
    }

    [Fact]
    public void A_head_turns_to_a_target_in_view_and_away_from_one_behind()
    {
        using var play = new Play().Start().City();
        var player = play.Obj("Player").transform;
        var head = play.Get<Head_track>("Player");
        var target = new GameObject("Target").transform;
        target.position = player.position + player.forward * 5 + Vector3.up;
        head.target = target;
        play.Do("wait 3");
        // Three seconds after a target is placed 5 m ahead and 1 m up, the Animator looks straight
        // at its position with full weight.
        Assert.Equal(1f, play.Get<Animator>("Player").lookAtWeight);
        Assert.Equal(target.position, play.Get<Animator>("Player").lookAtPosition);

        target.position = player.position - player.forward * 5 + Vector3.up;
        play.Do("wait 3");
        Assert.Equal(0f, play.Get<Animator>("Player").lookAtWeight);
    }
}
