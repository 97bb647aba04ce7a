// The home's furniture editor: buying a piece, turning, moving and applying it, selling it,
// and every piece coming back at its place and turn.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FurnitureTests
{
    /// <summary>
    /// Prefix for messages sent to the home. "EditMode" opens the editor in Open and closes it in
    /// Reenter and the closing tests. "Buton_events n" presses an editor button: 3 applies, 4
    /// cancels, 5 sells, and 0 and 1 press and release the move button around a drag.
    /// </summary>
    const string Ed = "send Home(Clone) ";
    const string Panel = "Canvas/HUD/Canvas/Panel_editmode";
    /// <summary>
    /// Entries of the bedroom's furniture list are addressed by their names under this path.
    /// </summary>
    const string List = Panel + "/Furniture_bedroom/";

    /// <summary>The city with that much money, the home entered and the editor open on the bedroom.</summary>
    static Play Editor(int money = 1000)
    {
        var play = new Play().Start();
        PlayerPrefs.SetInt("player_money", money);
        return Open(Home(play));
    }

    /// <summary>The city (after its opening camera), and the home entered.</summary>
    static Play Home(Play play) { return play.City().Do("wait 1.5", "enter Warps/Home Player", "wait 0.5"); }

    static Play Open(Play play)
    {
        // The Bedroom's Button_event 1 picks that room, which shows the Furniture_bedroom list the
        // tests buy from; the camera test shows the same event on Living_room switching the floor
        // and list.
        return play.Do(Ed + "EditMode", Ed + "Buton_events -1", "send Home(Clone)/Bedroom Button_event 1", "wait 0.1");
    }

    static Transform Buy(Play play, string entry)
    {
        // The click spawns the piece, and the 0.3 s wait comes before it is looked up.
        play.Do("send " + List + entry + " Event_click", "wait 0.3");
        // The piece is found by name: the entry's Room_customizer_UI.path plus "(Clone)". When one
        // with that name already stands, as with the second lamp in Selling_a_small_piece, the
        // last one Engine.AllObjects lists is taken.
        string name = play.Get<Room_customizer_UI>(List + entry).path + "(Clone)";
        return Engine.AllObjects.Last(g => g.name == name).transform;
    }

    static void Apply(Play play) { play.Do(Ed + "Buton_events 3", Ed + "Buton_events -1"); }

    /// <summary>A tap on a piece: the finger goes down and up on the middle of its body.</summary>
    static void Tap(Play play, Transform piece)
    {
        // Aims at the centre of the box_collider's bounds rather than the piece's origin,
        // projected to the screen and rounded to whole pixels for the mouse command.
        var s = Camera.main.WorldToScreenPoint(piece.GetComponent<Room_furniture>().box_collider.bounds.center);
        string at = Mathf.RoundToInt(s.x) + " " + Mathf.RoundToInt(s.y);
        play.Do("mouse " + at + " down", "mouse " + at + " up");
    }

    /// <summary>
    /// Compares by distance under 0.001 instead of exact equality, and the failure message shows
    /// both vectors.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.001f, expected + " != " + actual); }

    /// <summary>The move button held while the finger slides that many pixels, then let go.</summary>
    static void Drag(Play play, int dx, int dy)
    {
        // A point one unit along the camera's forward projects to the middle of the view, so every
        // drag starts there whatever the camera's angle. The offset is added after truncating to
        // int.
        var s = Camera.main.WorldToScreenPoint(Camera.main.transform.position + Camera.main.transform.forward);
        string to = (int)s.x + dx + " " + ((int)s.y + dy);
        // Order of steps: finger down, move button pressed (0), finger held at the offset, move
        // button released (1), finger up, then a 0.5 s wait.
        play.Do("mouse " + (int)s.x + " " + (int)s.y + " down", Ed + "Buton_events 0", "mouse " + to + " hold", Ed + "Buton_events 1", "mouse " + to + " up", "wait 0.5");
    }

    /// <summary>The editor closed, out of the home and in again.</summary>
    static void Reenter(Play play)
    {
        // Out through the home's WarpPoint and back, then out and in through the city's
        // Warps/Home, so the tests can check what the home shows on this new entry.
        play.Do(Ed + "EditMode", "exit Home(Clone)/WarpPoint Player", "enter Home(Clone)/WarpPoint Player", "wait 0.5",
            "exit Warps/Home Player", "enter Warps/Home Player", "wait 0.5");
    }

    /// <summary>A table at bedroom (2, 1) turned a quarter, a lamp on it.</summary>
    static Transform TableWithLamp(Play play)
    {
        // Two presses of button 2 give the 90° yaw the table has after Reenter. The drag of (31,
        // 18) places it, and the lamp, dragged the same way, lands on it. Money afterwards is 1000
        // - 150 - 50 = 800.
        var table = Buy(play, "Table");
        play.Do(Ed + "Buton_events 2", Ed + "Buton_events 2");
        Drag(play, 31, 18);
        Apply(play);
        Buy(play, "Lamp");
        Drag(play, 31, 18);
        Apply(play);
        return table;
    }

    [Fact]
    public void A_piece_bought_appears_facing_the_camera_and_is_paid_and_stored_when_applied()
    {
        using var play = Editor();
        // The new piece sits under Bedroom at 270° yaw and plays Add_animation. It is unpaid and
        // has no sell button until applied.
        var piece = Buy(play, "Wardrobe_white");
        Assert.Equal("Bedroom", piece.parent.name);
        Assert.Equal(270f, piece.eulerAngles.y, 2);
        Assert.Equal("Add_animation", piece.GetComponent<Animation>().CurrentClip);
        Assert.False(play.Obj(Panel + "/Panel_buttons/Button_sell").activeSelf);
        Assert.Equal(1000, PlayerPrefs.GetInt("player_money"));

        play.Do(Ed + "Buton_events 2", "wait 0.3");
        Assert.Equal(0.509f, play.Get<Image>(Panel + "/Panel_buttons/Button_apply").color.a, 3);
        Apply(play);
        // 1000 - 350 = 650, the same 350 that appears in the stored record. furniture_count_large
        // becomes 1, and the button panel closes.
        Assert.Equal(650, PlayerPrefs.GetInt("player_money"));
        Assert.Equal("0404", PlayerPrefs.GetString("id_complete_aim"));
        Assert.Equal(1, PlayerPrefs.GetInt("furniture_count_large"));
        Assert.Equal("0/0/0/Wardrobe/350/White", PlayerPrefs.GetString("furn_lar0"));
        Assert.False(play.Obj(Panel + "/Panel_buttons").activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void A_piece_moved_and_turned_comes_back_at_its_place_and_turn_with_what_hangs_on_it()
    {
        using var play = Editor();
        var table = TableWithLamp(play);
        // Tapping an applied piece selects it and shows the sell button.
        Tap(play, table);
        Assert.True(play.Obj(Panel + "/Panel_buttons/Button_sell").activeSelf);
        Drag(play, -31, 0);
        Apply(play);
        // Large pieces are stored under furn_lar<n> and small ones under furn_lit<n>; each is a
        // slash-joined record that includes the piece's name and cost.
        Assert.Equal("0/1/1/Table/150/Oak", PlayerPrefs.GetString("furn_lar0"));
        Assert.Equal("0/1/3/Lamp/50/Brass", PlayerPrefs.GetString("furn_lit0"));

        Reenter(play);
        // After reentry the table is at local (0, 0, 1) with 90° yaw, and the lamp is its child,
        // one metre above its origin, at 270° world yaw.
        table = play.Obj("Table(Clone)").transform;
        Assert.Equal(new Vector3(0, 0, 1), table.localPosition);
        Assert.Equal(90f, table.localEulerAngles.y, 2);
        var lamp = play.Obj("Lamp(Clone)").transform;
        Assert.Same(table, lamp.parent);
        Near(table.position + Vector3.up, lamp.position);
        Assert.Equal(270f, lamp.eulerAngles.y, 2);

        // and on a new start
        Home(play.Start());
        Assert.Equal(new Vector3(0, 0, 1), play.Obj("Table(Clone)").transform.localPosition);
        Assert.Equal("Table(Clone)", play.Obj("Lamp(Clone)").transform.parent.name);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void A_piece_sold_returns_a_fifth_of_its_cost_and_of_what_hangs_on_it_and_is_gone_after_reload()
    {
        using var play = Editor();
        var table = TableWithLamp(play);
        Tap(play, table);
        // Selling the table sells the lamp on it too: 800 + 150/5 + 50/5 = 840, and both counts
        // drop to 0.
        play.Do(Ed + "Buton_events 5");
        Assert.Equal(800 + 30 + 10, PlayerPrefs.GetInt("player_money"));
        Assert.Equal(0, PlayerPrefs.GetInt("furniture_count_large"));
        Assert.Equal(0, PlayerPrefs.GetInt("furniture_count_little"));
        Assert.Equal("Sell_animation", table.GetComponent<Animation>().CurrentClip);
        // Sell_animation plays first. After 1.1 s both objects are destroyed, and they don't come
        // back on Reenter.
        play.Do("wait 1.1");
        Assert.True(GameObject.Find("Table(Clone)") == null);
        Assert.True(GameObject.Find("Lamp(Clone)") == null);

        Reenter(play);
        Assert.True(GameObject.Find("Table(Clone)") == null);
        Assert.True(GameObject.Find("Lamp(Clone)") == null);
    }

    [Fact]
    public void Closing_the_editor_with_a_piece_selected_cancels_it_and_it_can_be_sold_after()
    {
        using var play = Editor();
        var table = Buy(play, "Table");
        Apply(play);
        var at = table.position;
        Tap(play, table);
        // Closing the editor with the table selected leaves it at its applied place and still
        // counted.
        play.Do(Ed + "EditMode", "wait 0.1");
        Assert.True(table != null);
        Assert.Equal(at, table.position);
        Assert.Equal(1, PlayerPrefs.GetInt("furniture_count_large"));

        Open(play);
        Tap(play, table);
        play.Do(Ed + "Buton_events 5");
        // 1000 - 150 = 850 after buying, plus a fifth of 150 back on selling, gives 880.
        Assert.Equal(850 + 30, PlayerPrefs.GetInt("player_money"));
        Assert.Equal(0, PlayerPrefs.GetInt("furniture_count_large"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void A_piece_the_player_cannot_pay_gives_the_red_message_and_nothing_is_added()
    {
        using var play = Editor(100);
        // 100 is under the Wardrobe entry's cost: Money/Add shows the message in red, no piece is
        // made and money is untouched.
        play.Do("send " + List + "Wardrobe Event_click", "wait 0.3");
        Assert.Equal("Not enough money", play.Text("Canvas/HUD/Money/Add"));
        Assert.Equal(Color.red, play.Get<Text>("Canvas/HUD/Money/Add").color);
        Assert.True(GameObject.Find("Wardrobe(Clone)") == null);
        Assert.Equal(100, PlayerPrefs.GetInt("player_money"));
    }

    [Fact]
    public void A_piece_over_another_or_across_the_floor_edge_cannot_be_applied()
    {
        using var play = Editor();
        Buy(play, "Table");
        Apply(play);

        // a new piece comes at the middle, on the table
        var wardrobe = Buy(play, "Wardrobe");
        Assert.Equal(0.05f, play.Get<Image>(Panel + "/Panel_buttons/Button_apply").color.a, 3);
        Apply(play);
        Assert.Equal(850, PlayerPrefs.GetInt("player_money"));
        Assert.Equal(1, PlayerPrefs.GetInt("furniture_count_large"));

        // into the wall between the rooms, then past the far wall, where there is no floor
        foreach (int dx in new[] { 80, 300 })
        {
            // Each drag moves the same wardrobe further, 80 px into the wall and then 300 px more,
            // off the floor. Each time Apply is refused and the button panel stays open.
            Drag(play, dx, 0);
            Apply(play);
            Assert.Equal(850, PlayerPrefs.GetInt("player_money"));
            Assert.True(play.Obj(Panel + "/Panel_buttons").activeSelf);
        }

        // cancelled, the new piece goes and nothing is paid
        play.Do(Ed + "Buton_events 4", "wait 0.1");
        Assert.True(wardrobe == null);
        Assert.Equal(850, PlayerPrefs.GetInt("player_money"));
    }

    [Fact]
    public void A_hung_piece_cancelled_hangs_on_its_holder_again_and_goes_with_it()
    {
        using var play = Editor();
        TableWithLamp(play);
        var lamp = play.Obj("Lamp(Clone)").transform;
        var start = lamp.position;
        Tap(play, lamp);
        // While selected, the lamp is taken off the table and put under Bedroom.
        Assert.Equal("Bedroom", lamp.parent.name);
        // Turn, cancel, then -1: the lamp is back under the table at its old position and 270°
        // yaw, so the turn is undone too.
        play.Do(Ed + "Buton_events 2", Ed + "Buton_events 4", Ed + "Buton_events -1");
        Assert.Equal("Table(Clone)", lamp.parent.name);
        Near(start, lamp.position);
        Assert.Equal(270f, lamp.eulerAngles.y, 2);

        Tap(play, play.Obj("Table(Clone)").transform);
        // Selling the table takes the lamp with it: 800 + 30 + 10 = 840.
        play.Do(Ed + "Buton_events 5", "wait 1.1");
        Assert.Equal(840, PlayerPrefs.GetInt("player_money"));
        Assert.True(lamp == null);
    }

    [Fact]
    public void Selling_a_small_piece_keeps_the_hung_ones_where_they_hang()
    {
        using var play = Editor();
        TableWithLamp(play);
        var other = Buy(play, "Lamp");
        Apply(play);
        // The second lamp, applied at the middle and standing on the floor, becomes the second
        // small record, furn_lit1.
        Assert.Equal("0/0/3/Lamp/50/Brass", PlayerPrefs.GetString("furn_lit1"));
        Tap(play, other);
        // Selling it leaves one small piece. The lamp on the table keeps record index 0 and still
        // hangs on the table after Reenter.
        play.Do(Ed + "Buton_events 5", "wait 1.1");
        Assert.Equal(1, PlayerPrefs.GetInt("furniture_count_little"));
        Assert.Equal("2/1/3/Lamp/50/Brass", PlayerPrefs.GetString("furn_lit0"));

        Reenter(play);
        Assert.Equal("Table(Clone)", play.Obj("Lamp(Clone)").transform.parent.name);
    }

    [Fact]
    public void The_editor_takes_the_camera_to_the_room_picked_and_gives_everything_back_when_closed()
    {
        using var play = Editor();
        // Opening the editor disables PlayerCamera, hides the controls, shows Limites, stops the
        // WarpPoint from warping and puts the player at the WarpPoint.
        Assert.False(play.Cam<PlayerCamera>().enabled);
        Assert.True(play.Cam<GameUI>().isHide_Controls);
        Assert.True(play.Obj("Home(Clone)/Limites").activeSelf);
        Assert.False(play.Get<Warp_Room>("Home(Clone)/WarpPoint").isWarp);
        Assert.Equal(play.Obj("Home(Clone)/WarpPoint").transform.position, play.Obj("Player").transform.position);
        Assert.True(play.Obj(Panel + "/Furniture_bedroom").activeSelf);

        // the living room: its floor and list, the camera 6 m back and 10.5 m up, looking at it
        var cam = Camera.main.transform;
        var place = play.Obj("Home(Clone)/Living_room/Camera_point").transform.position;
        play.Do("send Home(Clone)/Living_room Button_event 1", "wait 0.6");
        Assert.True(play.Obj("Home(Clone)/Living_room/Place_flor").activeSelf);
        Assert.False(play.Obj("Home(Clone)/Bedroom/Place_flor").activeSelf);
        Assert.True(play.Obj(Panel + "/Furniture_living_room").activeSelf);
        Assert.False(play.Obj(Panel + "/Furniture_bedroom").activeSelf);
        // The camera's offset from the room's Camera_point is 10.5 up and 6 across the floor
        // plane, and the point projects to within 2 px of (640, 360).
        var offset = cam.position - place;
        Assert.Equal(10.5f, offset.y, 2);
        Assert.Equal(6f, new Vector2(offset.x, offset.z).magnitude, 2);
        var middle = Camera.main.WorldToScreenPoint(place);
        Assert.InRange(middle.x, 638, 642);
        Assert.InRange(middle.y, 358, 362);

        // a one finger drag pans, within the rooms
        var pivot = play.Obj("Home(Clone)/Camera_pivot").transform;
        var before = pivot.position;
        // A 20 px drag moves the pivot 2 m. At that rate 340 px would be 34 m, yet the pivot's x
        // ends between -5 and 17 m from the home's.
        play.Do("mouse 640 360 down", "mouse 620 360 hold", "mouse 620 360 up");
        Assert.Equal(2f, (pivot.position - before).magnitude, 2);
        play.Do("mouse 640 360 down", "mouse 300 360 hold", "mouse 300 360 up");
        Assert.InRange(pivot.position.x - play.Obj("Home(Clone)").transform.position.x, -5f, 17f);

        // A sofa clicked but never applied is destroyed when the editor closes, and nothing is
        // paid. Closing also restores the camera and controls, and hides the panel and the room's
        // floor.
        var held = play.Do("send " + Panel + "/Furniture_living_room/Sofa Event_click", "wait 0.1").Obj("Sofa(Clone)");
        play.Do(Ed + "EditMode", "wait 0.1");
        Assert.True(held == null);
        Assert.Equal(1000, PlayerPrefs.GetInt("player_money"));
        Assert.True(play.Cam<PlayerCamera>().enabled);
        Assert.False(play.Cam<GameUI>().isHide_Controls);
        Assert.False(play.Obj(Panel).activeSelf);
        Assert.False(play.Obj("Home(Clone)/Living_room/Place_flor").activeSelf);
        Assert.Empty(Engine.Errors);
    }
}
