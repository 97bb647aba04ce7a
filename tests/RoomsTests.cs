// The city's doors and their rooms, the hotel's lobby, and a night in the hotel's bed or at home.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoomsTests
{
    /// <summary>
    /// The minimap's black screen, shown while the player is in a room.
    /// </summary>
    const string Black = "Canvas/MiniMap/Black";

    /// <summary>The city at 22:00, the player tired and with that much money.</summary>
    static Play Night(int money = 200)
    {
        var play = new Play().Start();
        PlayerPrefs.SetInt("player_money", money);
        play.City();
        // 22:00 and an energy of 0.2 are where every sleep test starts; the hotel's prices and the
        // energy gains below count from here.
        UI_element.Set_World_Time(22, 0);
        Needs.amount_energy = 0.2f;
        return play;
    }

    static Vector3 At(Play play, string path) { return play.Obj(path).transform.position; }

    [Fact]
    public void A_door_loads_its_room_above_it_and_the_room_door_brings_the_player_back()
    {
        using var play = new Play().Start().City();
        var ui = play.Cam<UI_element>();
        var player = play.Obj("Player").transform;
        play.Do("enter Warps/Home Player", "wait 0.2");
        // After 0.2 s the room is not there yet.
        Assert.True(ui.temp_room == null, "the room comes 0.3 s after the step in");
        play.Do("wait 0.2");
        var room = play.Obj("Home(Clone)");
        Assert.Same(room, ui.temp_room);
        // The room is placed 1000 units above its city door, and the player is set on the room's
        // WarpPoint.
        Assert.Equal(At(play, "Warps/Home") + Vector3.up * 1000, room.transform.position);
        Assert.Equal(At(play, "Home(Clone)/WarpPoint"), player.position);
        Assert.True(play.Obj(Black).activeSelf);

        // a door the player arrived on waits for the player to step off it
        play.Do("enter Home(Clone)/WarpPoint Player", "wait 0.5");
        // Still in the room: the step in above did not count.
        Assert.Same(room, ui.temp_room);
        // After a fresh step in, the player is back at the city door, the room is destroyed and
        // the black screen is hidden.
        play.Do("exit Home(Clone)/WarpPoint Player", "enter Home(Clone)/WarpPoint Player", "wait 0.5");
        Assert.Equal(At(play, "Warps/Home"), player.position);
        Assert.True(ui.temp_room == null);
        Assert.True(GameObject.Find("Home(Clone)") == null);
        Assert.False(play.Obj(Black).activeSelf);
        // The city door works the same way: the player arrived on it, so only a new step in loads
        // the room again.
        play.Do("enter Warps/Home Player", "wait 0.5");
        Assert.True(ui.temp_room == null);
        play.Do("exit Warps/Home Player", "enter Warps/Home Player", "wait 0.5");
        Assert.NotNull(GameObject.Find("Home(Clone)"));
    }

    [Fact]
    public void The_clothes_shop_door_and_the_shop_door_lead_to_each_other()
    {
        using var play = new Play().Start().City();
        var player = play.Obj("Player").transform;
        play.Do("enter Warps/Dress_shop Player", "wait 0.5");
        // The clothes shop is not a clone, so its door leads to a place already in the scene.
        Assert.Equal(At(play, "Dress_shop/WarpPoint"), player.position);
        play.Do("exit Dress_shop/WarpPoint Player", "enter Dress_shop/WarpPoint Player", "wait 0.5");
        Assert.Equal(At(play, "Warps/Dress_shop"), player.position);
        // The engine must have logged no errors.
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void The_hotel_lobby_has_sitting_guests_by_day_and_none_at_night()
    {
        using var play = new Play().Start().City();
        // Noon, for the day guests.
        UI_element.Set_World_Time(12, 0);
        play.Do("enter Warps/Hotel Player", "wait 0.5");
        var guest = play.Get<Animator>("Hotel(Clone)/Visitor_0");
        Assert.True(guest.gameObject.activeSelf);
        // A day guest sits in one of two idle states.
        Assert.Contains(guest.CurrentState, new[] { "OfficeSittingReadingLeanBackIdle", "BenchSittingIdle" });

        UI_element.Set_World_Time(22, 0);
        // Leaving and coming back reloads the lobby, which now reads 22:00.
        play.Do("exit Hotel(Clone)/WarpPoint Player", "enter Hotel(Clone)/WarpPoint Player", "wait 0.5");
        play.Do("exit Warps/Hotel Player", "enter Warps/Hotel Player", "wait 0.5");
        // Visitors 0 to 2 are gone at night.
        for (int i = 0; i < 3; i++) Assert.False(play.Obj("Hotel(Clone)/Visitor_" + i).activeSelf);
        // the talking pair or the guest on the phone stay, whatever the hour
        Assert.NotEqual(play.Obj("Hotel(Clone)/Pair/Visitor_3").activeSelf, play.Obj("Hotel(Clone)/Visitor_5").activeSelf);
    }

    [Fact]
    public void A_hotel_night_is_paid_by_the_hour_and_the_clock_runs_fast_to_seven()
    {
        using var play = Night();
        var ui = play.Cam<UI_element>();
        var aims = play.Get<Objectives_manager>("Canvas/MiniMap/Objectives");
        aims.id_aim[0] = "0002"; // the sleep aim
        // Stepping onto the bed opens its panel at once.
        play.Do("enter Warps/Hotel Player", "wait 0.5", "enter Hotel(Clone)/Bed Player");
        var bed = play.Get<sleep>("Hotel(Clone)/Bed");
        Assert.True(bed.panel_sleep.activeSelf);
        // From 22:00 a night costs one dollar an hour: 9 hours to 7 am cost 9$, 21 hours to 7 pm
        // cost 21$, and 7 hours cost 7$.
        Assert.Equal("9$", bed.text_price_7am.text);
        Assert.Equal("21$", bed.text_price_7pm.text);
        Assert.Equal("7$", bed.text_price_7clock.text);
        Assert.True(play.Cam<GameUI>().isHide_Controls);

        float energy = Needs.amount_energy;
        play.Do("send Hotel(Clone)/Bed sleep_time 0");
        // Option 0, to 7 am: 200 less 9 is 191.
        Assert.Equal(191, PlayerPrefs.GetInt("player_money"));
        // Energy rises by 1/14 for each hour slept, so 9 hours add 9/14.
        Assert.Equal(energy + 9f / 14f, aims.needs.new_amount_energy, 2);
        // Sleeping completes the sleep aim, which the slot now holds as "-2".
        Assert.Equal("-2", aims.id_aim[0]);
        Assert.False(bed.panel_sleep.activeSelf);
        Assert.False(play.Cam<PlayerCamera>().enabled);
        play.Do("wait 5");
        // After 5 s the clock has raced to 6:00 at a speed of 0.01; 0.5 s more reach 7:00, where
        // the speed is back to 1 and the player stands at the bed's wake point.
        Assert.Equal(0.01f, ui.speed_time);
        Assert.Equal(6f, UI_element.time_world_h);

        play.Do("wait 0.5");
        Assert.Equal(7f, UI_element.time_world_h);
        Assert.True(UI_element.time_world_m < 1);
        Assert.Equal(1f, ui.speed_time);
        Assert.Equal(At(play, "Hotel(Clone)/Bed/Wake_point"), play.Obj("Player").transform.position);
        Assert.True(play.Cam<PlayerCamera>().enabled);
        Assert.False(play.Cam<GameUI>().isHide_Controls);
    }

    [Fact]
    public void A_hotel_night_the_player_cannot_pay_gives_the_red_message_and_no_sleep()
    {
        // 8 dollars is one short of the 9$ to 7 am.
        using var play = Night(8);
        play.Do("enter Warps/Hotel Player", "wait 0.5", "enter Hotel(Clone)/Bed Player", "send Hotel(Clone)/Bed sleep_time 0");
        Assert.Equal(8, PlayerPrefs.GetInt("player_money"));
        Assert.Equal("Not enough money", play.Text("Canvas/HUD/Money/Add"));
        Assert.Equal(Color.red, play.Get<Text>("Canvas/HUD/Money/Add").color);
        Assert.True(play.Get<sleep>("Hotel(Clone)/Bed").panel_sleep.activeSelf);
        play.Do("wait 1");
        // A second later the clock still runs at normal speed and still shows 22.
        Assert.Equal(1f, play.Cam<UI_element>().speed_time);
        Assert.Equal(22f, UI_element.time_world_h);

        // seven hours cost 7: that one is paid
        play.Do("send Hotel(Clone)/Bed sleep_time 2");
        Assert.Equal(1, PlayerPrefs.GetInt("player_money"));
        // 8 less 7 is 1; the seven-hour sleep runs at a speed of 0.017 instead of 0.01.
        Assert.Equal(0.017f, play.Cam<UI_element>().speed_time);
    }

    [Fact]
    public void A_night_in_the_home_bed_is_free_and_the_camera_follows_the_player_after()
    {
        using var play = Night();
        play.Do("enter Warps/Home Player", "wait 0.5", "enter Home(Clone)/Bed Player");
        var bed = play.Get<sleep>("Home(Clone)/Bed");
        // A home bed shows no price.
        Assert.False(bed.text_price_7am.gameObject.activeSelf);
        play.Do("send Home(Clone)/Bed sleep_time 0");
        Assert.Equal(0.01f, play.Cam<UI_element>().speed_time);
        // Sleeping at home stores "0002" as the completed aim, though no aim was set here.
        Assert.Equal("0002", PlayerPrefs.GetString("id_complete_aim"));
        play.Do("wait 5.5");
        // Sleeping at home leaves the money at 200.
        Assert.Equal(200, PlayerPrefs.GetInt("player_money"));
        Assert.Equal(7f, UI_element.time_world_h);
        Assert.Empty(Engine.Errors);
        Assert.Equal(At(play, "Home(Clone)/Bed/Wake_point"), play.Obj("Player").transform.position);
        Assert.True(play.Cam<PlayerCamera>().enabled);
        Assert.False(play.Cam<GameUI>().isHide_Controls);
    }

    [Fact]
    public void The_home_sleep_button_naps_seven_hours_and_gives_back_the_edit_button_and_the_camera()
    {
        using var play = Night();
        var aims = play.Get<Objectives_manager>("Canvas/MiniMap/Objectives");
        // Take_message_sleep 0 opens the home's own sleep panel and hides the edit button and the
        // controls.
        play.Do("enter Warps/Home Player", "wait 0.5", "send Home(Clone) Take_message_sleep 0");
        var home = play.Get<Sleep_home>("Home(Clone)");
        Assert.True(home.panel_sleep.activeSelf);
        Assert.False(home.button_edit.activeSelf);
        Assert.True(play.Cam<GameUI>().isHide_Controls);

        float energy = Needs.amount_energy;
        play.Do("send Home(Clone) sleep_time 2");
        // Seven hours give 7/14, that is 0.5, at the same rate as the hotel.
        Assert.Equal(energy + 0.5f, aims.needs.new_amount_energy, 2);
        Assert.False(play.Cam<PlayerCamera>().enabled);
        play.Do("wait 7.3");
        // 22:00 plus seven hours wraps round to 5:00.
        Assert.Equal(5f, UI_element.time_world_h);
        Assert.Equal(200, PlayerPrefs.GetInt("player_money"));
        Assert.Equal(1f, play.Cam<UI_element>().speed_time);
        // Once the player is awake, the edit button is back.
        Assert.True(home.button_edit.activeSelf);
        Assert.False(home.panel_sleep.activeSelf);
        Assert.True(play.Cam<PlayerCamera>().enabled);
        Assert.False(play.Cam<GameUI>().isHide_Controls);
    }
}
