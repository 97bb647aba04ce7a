// The clothes shop, the car dealer and the garage: through the city scene.
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopsTests
{
    /// <summary>
    /// Root of the dress-shop panels: Types is the list of clothing kinds, and Shirts, Trousers and
    /// the rest are reached from it by Button_Switch_panel.
    /// </summary>
    const string Panel = "Canvas/HUD/Money/Panel_Dress";

    /// <summary>
    /// Gives the world position of the object at that scene path, so the player's or a vehicle's
    /// placement can be compared with a marker object such as Pos_player or Spawn_car.
    /// </summary>
    static Vector3 At(Play play, string path) { return play.Obj(path).transform.position; }

    [Fact]
    public void A_shirt_tried_on_and_bought_is_paid_stored_and_worn()
    {
        // Each test builds its own game and loads the city; the using declaration disposes it when
        // the test ends, so preferences and objects set here do not carry into the next test.
        using var play = new Play().Start().City();
        var player = play.Obj("Player");
        // Opening the shop puts the player on the Pos_player marker in front of the mirror, turns
        // the player camera and on-screen controls off, and blocks the character's input until the
        // shop is left.
        play.Do("send Dress_shop Take_Message dress");
        Assert.Equal(At(play, "Dress_shop/Pos_player"), player.transform.position);
        Assert.True(play.Obj("Dress_shop/Mirror").activeSelf);
        Assert.False(play.Cam<PlayerCamera>().enabled);
        Assert.False(play.Obj("Canvas/PlayerControl").activeSelf);
        Assert.False(play.Get<ThirdPersonUserControl>("Player").isCanInput);

        // Button_Switch_panel takes a panel number: 1 opens shirts, 2 trousers and 5 hats, while
        // -1 goes back from a clothing panel to Types and from Types out of the shop.
        play.Do("send Dress_shop Button_Switch_panel 1");
        Assert.True(play.Obj(Panel + "/Shirts").activeSelf);
        Assert.Equal("120$", play.Text(Panel + "/Shirts/Content/Item_1/Cost"));
        // Item_0 in the shirt list shows no price tag at all, while Item_1 shows its 120$ price.
        Assert.False(play.Obj(Panel + "/Shirts/Content/Item_0/Cost").activeSelf);
        // Trying item 1 on already swaps the shirt material on the body before any money is spent,
        // and the item's button reads Buy because it is not owned.
        play.Do("send Dress_shop Button_Switch_clothe 1");
        Assert.Equal("Buy", play.Text(Panel + "/Shirts/Content/Item_1/Button_buy/Text"));
        Assert.Equal("male_1", play.Get<Player_body>("Player").mesh.materials[1].name);

        // Worked example: the city starts with 200 (the refused hat in the next test leaves
        // exactly that), so the 120$ shirt leaves 200 - 120 = 80. The shirt1 flag marks it owned,
        // id_body1 records shirt 1 as worn, the aim string is updated, and the shop returns to the
        // Types panel.
        play.Do("send Dress_shop Button_buy");
        Assert.Equal(80, PlayerPrefs.GetInt("player_money"));
        Assert.Equal(1, PlayerPrefs.GetInt("shirt1"));
        Assert.Equal(1, PlayerPrefs.GetInt("id_body1"));
        Assert.Equal("0400", PlayerPrefs.GetString("id_complete_aim"));
        Assert.True(play.Obj(Panel + "/Types").activeSelf);

        // an owned item is put on for nothing
        play.Do("send Dress_shop Button_Switch_panel 2", "send Dress_shop Button_Switch_clothe 0");
        // Trousers item 0 shows Put on rather than Buy, so pressing the button spends nothing.
        Assert.Equal("Put on", play.Text(Panel + "/Trousers/Item_0/Button_buy/Text"));
        play.Do("send Dress_shop Button_buy", "send Dress_shop Button_Switch_panel -1");
        // Money is still 80 after putting on trousers item 0, and id_body2 records index 0 as the
        // worn trousers.
        Assert.Equal(80, PlayerPrefs.GetInt("player_money"));
        Assert.Equal(0, PlayerPrefs.GetInt("id_body2"));

        // This -1 is sent from Types, so it leaves the shop: the player is moved to
        // Pos_player_buy, camera, controls and input come back, and the bought shirt stays on.
        Assert.Equal(At(play, "Dress_shop/Pos_player_buy"), player.transform.position);
        Assert.True(play.Cam<PlayerCamera>().enabled);
        Assert.True(play.Obj("Canvas/PlayerControl").activeSelf);
        Assert.True(play.Get<ThirdPersonUserControl>("Player").isCanInput);
        Assert.Equal("male_1", play.Get<Player_body>("Player").mesh.materials[1].name);
    }

    [Fact]
    public void A_hat_too_dear_gives_the_red_message_back_takes_the_try_on_off_and_a_shirt_then_shows_its_price()
    {
        using var play = new Play().Start().City();
        var body = play.Get<Player_body>("Player");
        // Panel 5 with item 3 makes a Hat_3 clone on the body as the temp_cap try-on.
        play.Do("send Dress_shop Take_Message dress", "send Dress_shop Button_Switch_panel 5", "send Dress_shop Button_Switch_clothe 3");
        Assert.Equal("Hat_3(Clone)", body.temp_cap.name);
        play.Do("send Dress_shop Button_buy");
        // The 200 in player_money is below the hat's price, so nothing changes: money stays 200,
        // hat3 is not marked owned and no hat is recorded as worn.
        Assert.Equal(200, PlayerPrefs.GetInt("player_money"));
        Assert.Equal(0, PlayerPrefs.GetInt("hat3"));
        Assert.Equal("", PlayerPrefs.GetString("id_header"));
        // The refusal appears in the same Add popup that later shows a spent sum, drawn in red.
        Assert.Equal("Not enough money", play.Text("Canvas/HUD/Money/Add"));
        Assert.Equal(Color.red, play.Get<Text>("Canvas/HUD/Money/Add").color);

        // This -1 is sent from the hat panel, so it only goes back to Types, and the try-on cap is
        // destroyed.
        play.Do("send Dress_shop Button_Switch_panel -1");
        // The == comparison is used because a destroyed Unity object compares equal to null only
        // through Unity's overloaded operator, not through a plain reference check.
        Assert.True(body.temp_cap == null);
        Assert.True(play.Obj(Panel + "/Types").activeSelf);

        // the popup hides at the end of its clip and shows the next purchase
        play.Do("wait 1", "send Dress_shop Button_Switch_panel 1", "send Dress_shop Button_Switch_clothe 1", "send Dress_shop Button_buy", "wait 0.1");
        // A successful 120$ purchase shows its cost as -$120 in the Add popup, replacing the
        // earlier red text.
        Assert.Equal("-$120", play.Text("Canvas/HUD/Money/Add"));
        play.Do("send Dress_shop Button_Switch_panel -1");
        Assert.Equal(At(play, "Dress_shop/Pos_player_buy"), play.Obj("Player").transform.position);
        // Leaving the shop also turns the mirror off, which opening the shop had turned on.
        Assert.False(play.Obj("Dress_shop/Mirror").activeSelf);
        Assert.True(play.Cam<PlayerCamera>().enabled);
    }

    [Fact]
    public void A_car_bought_at_the_dealer_waits_outside_as_the_players_car()
    {
        using var play = new Play().Start();
        // The money is written after Start but before City, so the city loads with 2000 instead of
        // the usual starting sum.
        PlayerPrefs.SetInt("player_money", 2000);
        // Entering the Car_dealer trigger opens the Car_shop screen at its first car, a Hatchback
        // for $1500, and hides the left arrow because there is nothing before it.
        play.City().Do("enter Car_dealer Player");
        var ui = play.Cam<UI_element>();
        Assert.True(play.Obj("Canvas/Car_shop").activeSelf);
        Assert.False(play.Obj("Canvas/PlayerControl").activeSelf);
        Assert.Equal("Price $1500", play.Text("Canvas/Car_shop/Price"));
        Assert.False(play.Obj("Canvas/Car_shop/Button_left").activeSelf);

        // One step right shows the $2500 Sedan; the preview object car_shop(Clone) keeps only the
        // current model active.
        play.Do("send Canvas/Car_shop/Button_right Press");
        Assert.Equal("Price $2500", play.Text("Canvas/Car_shop/Price"));
        Assert.True(play.Obj("car_shop(Clone)/Sedan").activeSelf);
        Assert.False(play.Obj("car_shop(Clone)/Hatchback").activeSelf);
        // 2500 is more than the 2000 held, so the purchase is refused: no money is taken,
        // buy_car_1 stays 0, and the same Not enough money popup as the clothes shop appears.
        play.Do("send Canvas/Car_shop/Button_buy Press");
        Assert.Equal(2000, PlayerPrefs.GetInt("player_money"));
        Assert.Equal(0, PlayerPrefs.GetInt("buy_car_1"));
        Assert.Equal("Not enough money", play.Text("Canvas/HUD/Money/Add"));

        // Going back left and buying the Hatchback costs 2000 - 1500 = 500 left.
        play.Do("send Canvas/Car_shop/Button_left Press", "send Canvas/Car_shop/Button_buy Press");
        Assert.Equal(500, PlayerPrefs.GetInt("player_money"));
        Assert.Equal(1, PlayerPrefs.GetInt("buy_car_0"));
        Assert.Equal(1, PlayerPrefs.GetInt("buy_car"));
        // The -1 default in GetInt proves select_car was actually written as 0 rather than merely
        // missing.
        Assert.Equal(0, PlayerPrefs.GetInt("select_car", -1));
        Assert.Equal(1f, PlayerPrefs.GetFloat("fuel_Hatchback"));
        Assert.Equal("0401", PlayerPrefs.GetString("id_complete_aim"));
        // player_vehicles[1] holds the car and player_vehicles[0] the two-wheeler; the new car is
        // spawned at the dealer's New_car marker and the existing vehicle is moved to Old_vehicle.
        Assert.Equal("Hatchback(Clone)", ui.player_vehicles[1].name);
        Assert.Equal(At(play, "Car_dealer/New_car"), ui.player_vehicles[1].transform.position);
        Assert.Equal(At(play, "Car_dealer/Old_vehicle"), ui.player_vehicles[0].transform.position);
        Assert.Same(ui.player_vehicles[1].GetComponent<CarComponents>().material_car, ui.materials_day_time[0]);
        // The Price text switches to Owned only after a short wait, not in the same step as the
        // purchase.
        play.Do("wait 0.1");
        Assert.Equal("Owned", play.Text("Canvas/Car_shop/Price"));

        // exit_car_shop closes the screen, destroys the preview object and gives the on-screen
        // controls back.
        play.Do("send Car_dealer exit_car_shop", "wait 0.1");
        Assert.False(play.Obj("Canvas/Car_shop").activeSelf);
        Assert.Null(GameHost.Find("car_shop(Clone)"));
        Assert.True(play.Obj("Canvas/PlayerControl").activeSelf);
    }

    [Fact]
    public void On_a_first_start_the_garage_gives_the_scooter_and_swaps_bikes_with_no_car()
    {
        using var play = new Play().Start();
        // With 1000 written before the city loads, the motorbike later costs exactly all of it.
        PlayerPrefs.SetInt("player_money", 1000);
        play.City();
        var ui = play.Cam<UI_element>();
        var start = play.Cam<gta_start>();
        // On a first start the scooter is spawned in slot 0 at the scooter start point chosen by
        // id_start, and slot 1 stays empty because no car is owned.
        Assert.Equal("Scooter(Clone)", ui.player_vehicles[0].name);
        Assert.Equal(start.start_points_scooter[start.id_start].position, ui.player_vehicles[0].transform.position);
        Assert.Null(ui.player_vehicles[1]);
        Assert.Empty(Engine.Errors);
        Assert.True(play.Obj("Canvas/PlayerControl").activeSelf);

        // the motorbike, bought at the dealer, takes the scooter's place
        play.Do("enter Car_dealer Player");
        // Six presses right from the first car reach the motorbike; its index, 6, is what
        // select_bike stores after the purchase.
        for (int i = 0; i < 6; i++) play.Do("send Canvas/Car_shop/Button_right Press");
        play.Do("send Canvas/Car_shop/Button_buy Press", "send Car_dealer exit_car_shop");
        // The motorbike costs the full 1000, and it replaces the scooter in slot 0 rather than
        // taking the car slot.
        Assert.Equal(0, PlayerPrefs.GetInt("player_money"));
        Assert.Equal(6, PlayerPrefs.GetInt("select_bike"));
        Assert.Equal(1, PlayerPrefs.GetInt("buy_bike"));
        Assert.Equal("0402", PlayerPrefs.GetString("id_complete_aim"));
        Assert.Equal("Motorbike(Clone)", ui.player_vehicles[0].name);

        // After the scene reload the player is moved to the garage and walks into its trigger.
        play.Do("load SmallCityTouch", "wait 0.1", "move Player 30 0 -20", "enter Garage Player", "wait 0.1");
        // The reload brings in a new main camera, so UI_element is fetched again; the bought
        // motorbike is still the one in slot 0.
        ui = play.Cam<UI_element>();
        Assert.Equal("Motorbike(Clone)", ui.player_vehicles[0].name);
        // With no car owned, the garage offers only the next-bike button.
        Assert.True(play.Obj("Canvas/Garage/Button_next_bike").activeSelf);
        Assert.False(play.Obj("Canvas/Garage/Button_next_car").activeSelf);
        // select_bike closes the garage door; 3.6 s is enough for the swap and for the door to
        // open again, after which the scooter stands at Spawn_car and select_bike reads 12.
        play.Do("send Garage select_bike", "wait 3.6");
        Assert.Equal("Scooter(Clone)", ui.player_vehicles[0].name);
        Assert.Equal(At(play, "Garage/Spawn_car"), ui.player_vehicles[0].transform.position);
        Assert.Equal(12, PlayerPrefs.GetInt("select_bike"));
        Assert.Empty(Engine.Errors);
        Assert.Equal("open_door", play.Get<Animator>("Garage/Door").CurrentState);
        Assert.True(play.Obj("Canvas/PlayerControl").activeSelf);
    }

    [Fact]
    public void After_buying_a_car_the_garage_gives_both_and_swaps_the_car_behind_the_closed_door()
    {
        using var play = new Play().Start();
        // Both cars are marked owned before the city loads, so the city spawns the Hatchback at
        // the car start point next to the scooter.
        PlayerPrefs.SetInt("buy_car_0", 1);
        PlayerPrefs.SetInt("buy_car_1", 1);
        PlayerPrefs.SetInt("buy_car", 1);
        play.City();
        var ui = play.Cam<UI_element>();
        var start = play.Cam<gta_start>();
        var hatchback = ui.player_vehicles[1];
        Assert.Equal("Hatchback(Clone)", hatchback.name);
        Assert.Equal(start.start_points_car[start.id_start].position, hatchback.transform.position);
        Assert.Equal(start.start_points_scooter[start.id_start].position, ui.player_vehicles[0].transform.position);

        play.Do("move Player 30 0 -20", "enter Garage Player", "wait 0.1");
        Assert.True(play.Obj("Canvas/Garage/Button_next_car").activeSelf);
        // While the door is closing, trying to get on the scooter does not turn the vehicle camera
        // on, and the on-screen controls stay hidden.
        play.Do("send Garage select_car", "send \"Main Camera\" GetInVehicle @Scooter(Clone)");
        Assert.False(play.Cam<VehicleCamera>().enabled);
        Assert.Equal("close_door", play.Get<Animator>("Garage/Door").CurrentState);
        Assert.False(play.Obj("Canvas/PlayerControl").activeSelf);

        // After the door cycle the old Hatchback object is destroyed (hence the == null check),
        // the Sedan takes slot 1 at Spawn_car, the scooter is moved to Spawn_bike and select_car
        // becomes 1.
        play.Do("wait 3.6");
        Assert.True(hatchback == null);
        Assert.Equal("Sedan(Clone)", ui.player_vehicles[1].name);
        Assert.Equal(At(play, "Garage/Spawn_car"), ui.player_vehicles[1].transform.position);
        Assert.Equal(At(play, "Garage/Spawn_bike"), ui.player_vehicles[0].transform.position);
        Assert.Equal(1, PlayerPrefs.GetInt("select_car"));
        Assert.Equal("open_door", play.Get<Animator>("Garage/Door").CurrentState);
        Assert.True(play.Obj("Canvas/PlayerControl").activeSelf);
        // With the door open again, getting into the Sedan now turns the vehicle camera on.
        play.Do("send \"Main Camera\" GetInVehicle @Sedan(Clone)");
        Assert.True(play.Cam<VehicleCamera>().enabled);
    }
}
