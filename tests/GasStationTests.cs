// The gas station: a car driven in parks on the marked place (Parking_manager: its four
// wheels' rays on the place for 3 s), stops, and buys a full tank, half a tank or the slider's
// amount (Gas_Station), stored under the car's fuel key; the same panel on the phone costs 10 more.
using System.Globalization;
using Host;
using UnityEngine;
using Xunit;

public class GasStationTests
{
    const string Car = "Hatchback(Clone)";
    const string Panel = "Canvas/HUD/Money/Panel_fuel";
    const string Parking = "Canvas/HUD/Money/Gas_parking";
    const string Mobile = "Canvas/BigMap/Phone/Calls/Call/Gas_station";

    /// <summary>The city with the car, its tank (40 l) that full, and that much money; the player
    /// gets into the car standing that far north of the station's place. Driven, the car burns
    /// 10 l a km: 8 m take 0.002 of the tank.</summary>
    static Play Drive(int money, float fuel = 0.3f, float z = -8)
    {
        var play = new Play().Start();
        // The two buy flags give the player the hatchback. fuel_Hatchback holds its fuel as a
        // share of the tank.
        PlayerPrefs.SetInt("buy_car_0", 1);
        PlayerPrefs.SetInt("buy_car", 1);
        PlayerPrefs.SetFloat("fuel_Hatchback", fuel);
        PlayerPrefs.SetInt("player_money", money);
        // Places the car z metres from the place's middle before the player gets in.
        return play.City().Do(Move(Car, z), "send \"Main Camera\" GetInVehicle @" + Car);
    }

    /// <summary>The vehicle at the pointer, whose zone tells the station.</summary>
    static void DriveIn(Play play, string vehicle)
    {
        // Puts the vehicle 8 m short of the place and sends the station the vehicle's message.
        play.Do(Move(vehicle, -8), "send Gas_station Take_Message @" + vehicle, "send Gas_station Take_additional_Message 0", "wait 0.1");
    }

    /// <summary>The vehicle that far north of the middle of the station's place.</summary>
    static string Move(string vehicle, float z)
    {
        var p = Scenes.GasStationPlace;
        // x stays the place's and only z is offset; InvariantCulture keeps the dot.
        return string.Format(CultureInfo.InvariantCulture, "move {0} {1} 0 {2}", vehicle, p.x, p.z + z);
    }

    /// <summary>
    /// On the place for 3.2 s, past the 3 s needed.
    /// </summary>
    static void Park(Play play) { play.Do(Move(Car, 0), "wait 3.2"); }

    static string Buy(string panel, string row) { return "send " + panel + "/Content/" + row + "/Button_buy Press"; }

    /// <summary>
    /// Reads the first space-separated word of the parking text as the share.
    /// </summary>
    static int Share(Play play) { return int.Parse(play.Text(Parking + "/Text").Split(' ')[0]); }

    [Fact]
    public void A_car_parked_on_the_place_for_3_s_stops_and_a_full_tank_is_paid_and_stored()
    {
        using var play = Drive(200);
        DriveIn(play, Car);
        var car = play.Get<RCCCarControllerV2>(Car);
        var gameUI = play.Cam<GameUI>();
        Assert.True(play.Obj("Gas_station/Parking_0").activeSelf);

        // the front wheels on the place: the share rises toward a half
        play.Do(Move(Car, -3.5f), "wait 1");
        int share = Share(play);
        play.Do("wait 1");
        Assert.InRange(Share(play), share + 1, 49);
        // With all four wheels on, the text is "Hold" and the car is still drivable. 2.1 s more
        // completes the parking, stops the engine, hides the controls and opens the fuel panel.
        play.Do(Move(Car, 0), "wait 1");
        Assert.Equal("Hold", play.Text(Parking + "/Text"));
        Assert.True(car.canControl);
        play.Do("wait 2.1");
        Assert.Equal("Completed", play.Text(Parking + "/Text"));
        Assert.False(play.Obj(Parking).activeSelf);
        Assert.False(car.canControl || car.engineRunning);
        Assert.True(gameUI.isHide_Controls);
        Assert.False(play.Obj("Gas_station/Parking_0").activeSelf);
        // The 8 m driven leave 0.298 of 40 l. 0.702 × 40 = 28.08 gives 28 l, at 1.5 a litre 42;
        // half is 14 l for 21.
        Assert.Equal("Full tank: 28 l", play.Text(Panel + "/Content/Full/Text"));
        Assert.Equal("42", play.Text(Panel + "/Content/Full/Cost"));
        Assert.Equal("Half a tank: 14 l", play.Text(Panel + "/Content/Half/Text"));
        Assert.Equal("21", play.Text(Panel + "/Content/Half/Cost"));

        play.Do(Buy(Panel, "Full"));
        // 200 - 42 = 158 and 0.298 + 28/40 = 0.998, both stored and shown on the dashboard.
        Assert.Equal(158, PlayerPrefs.GetInt("player_money"));
        Assert.Equal(0.998f, PlayerPrefs.GetFloat("fuel_Hatchback"), 4);
        Assert.Equal(0.998f, RCCDashboardInputs.fuel_current, 4);
        Assert.Equal("Location_black_long", play.Get<Animator>("Canvas/HUD/Warp_image").CurrentState);
        Assert.False(play.Obj("Gas_station/Panel_fuel").activeSelf);
        Assert.True(car.canControl);
        Assert.False(gameUI.isHide_Controls);
        Assert.True(play.Obj("Gas_station/Pointer_0").activeSelf);
    }

    [Fact]
    public void A_bought_car_driven_400_m_burns_a_tenth_of_its_tank_and_the_station_offers_what_it_misses()
    {
        // Full at -408 m and driven 400 m to -8 burns 4 l, 0.1 of the tank. Parking adds 8 m, to
        // 0.898, so 4.08 l are missing: 4 l for 6.
        using var play = Drive(200, 1f, -408);
        DriveIn(play, Car);
        Assert.Equal(0.9f, PlayerPrefs.GetFloat("fuel_Hatchback"), 4);
        Assert.Equal(0.9f, RCCDashboardInputs.fuel_current, 4);
        Park(play);
        Assert.Equal("Full tank: 4 l", play.Text(Panel + "/Content/Full/Text"));
        Assert.Equal("6", play.Text(Panel + "/Content/Full/Cost"));
    }

    [Fact]
    public void Half_a_tank_then_on_the_next_visit_the_sliders_amount_are_priced_from_the_fuel_missing()
    {
        using var play = Drive(200);
        DriveIn(play, Car);
        Park(play);
        // 200 - 21 = 179 and 0.298 + 14/40 = 0.648.
        play.Do(Buy(Panel, "Half"));
        Assert.Equal(179, PlayerPrefs.GetInt("player_money"));
        Assert.Equal(0.648f, PlayerPrefs.GetFloat("fuel_Hatchback"), 4);

        // Two more 8 m moves leave 0.644, so 0.356 × 40 = 14.24 l is the slider's maximum, and 14
        // l cost 21.
        DriveIn(play, Car);
        Park(play);
        Assert.Equal("Full tank: 14 l", play.Text(Panel + "/Content/Full/Text"));
        Assert.Equal("21", play.Text(Panel + "/Content/Full/Cost"));
        Assert.Equal(14.24f, play.Get<UnityEngine.UI.Slider>(Panel + "/Content/Slider").maxValue, 2);
        // 6 l at 1.5 cost 9: 179 - 9 = 170, and 0.644 + 6/40 = 0.794.
        play.Do("slide " + Panel + "/Content/Slider 6");
        Assert.Equal("6", play.Text(Panel + "/Content/Slider/Litres"));
        Assert.Equal("9$", play.Text(Panel + "/Content/Slider/Cost"));
        play.Do(Buy(Panel, "Slider"));
        Assert.Equal(170, PlayerPrefs.GetInt("player_money"));
        Assert.Equal(0.794f, PlayerPrefs.GetFloat("fuel_Hatchback"), 4);
    }

    [Fact]
    public void With_too_little_money_nothing_is_paid_and_the_back_button_gives_the_car_back()
    {
        using var play = Drive(20);
        DriveIn(play, Car);
        Park(play);
        // 20 is under 42: nothing is paid, the fuel stays as after parking, and the panel stays
        // open.
        play.Do(Buy(Panel, "Full"));
        Assert.Equal("Not enough money", play.Text("Canvas/HUD/Money/Add"));
        Assert.Equal(20, PlayerPrefs.GetInt("player_money"));
        Assert.Equal(0.298f, PlayerPrefs.GetFloat("fuel_Hatchback"), 4);
        Assert.True(play.Obj(Panel).activeSelf);

        play.Do("send " + Panel + "/Button_back Press");
        Assert.False(play.Obj("Gas_station/Panel_fuel").activeSelf);
        Assert.True(play.Get<RCCCarControllerV2>(Car).canControl);
        Assert.False(play.Cam<GameUI>().isHide_Controls);
    }

    [Fact]
    public void Driving_more_than_25_m_from_the_pointer_cancels_the_parking()
    {
        using var play = Drive(200);
        DriveIn(play, Car);
        play.Do(Move(Car, -3.5f), "wait 1");
        Assert.True(play.Obj(Parking).activeSelf);
        // Moving from -3.5 m to -34 m clears the parking and shows the pointer again. Parking on
        // the place afterwards opens no panel.
        play.Do(Move(Car, -34), "wait 0.1");
        Assert.False(play.Obj(Parking).activeSelf);
        Assert.False(play.Obj("Gas_station/Parking_0").activeSelf);
        Assert.True(play.Obj("Gas_station/Pointer_0").activeSelf);
        play.Do(Move(Car, 0), "wait 3.2");
        Assert.False(play.Obj("Gas_station/Panel_fuel").activeSelf);
        Assert.True(play.Get<RCCCarControllerV2>(Car).canControl);
    }

    [Fact]
    public void A_bike_gets_no_parking_place_and_no_sale()
    {
        using var play = new Play().Start().City();
        play.Do("send \"Main Camera\" GetInVehicle @Scooter(Clone)");
        // A scooter gets no parking place. 200 is the starting money, since Drive isn't used here.
        DriveIn(play, "Scooter(Clone)");
        play.Do(Move("Scooter(Clone)", 0), "wait 3.2");
        Assert.False(play.Obj("Gas_station/Parking_0").activeSelf);
        Assert.False(play.Obj(Parking).activeSelf);
        Assert.False(play.Obj("Gas_station/Panel_fuel").activeSelf);
        Assert.Equal(200, PlayerPrefs.GetInt("player_money"));
    }

    [Fact]
    public void From_the_phone_in_the_car_the_costs_are_10_higher_and_a_purchase_closes_the_map()
    {
        using var play = Drive(200);
        // Opens the phone's gas station call, whose panel shows after 3.1 s.
        play.Do("send \"Main Camera\" Button_ShowBigMap", "wait 0.1", "send Canvas/BigMap/Phone/Icons/Calls Press",
            "send Canvas/BigMap/Phone/Calls/Content/Gas_station SendMessage_Int 0", "wait 3.1");
        Assert.True(play.Obj(Mobile).activeSelf);
        // The same 28 l as at the station, each cost 10 more: 42 + 10 = 52 and 21 + 10 = 31.
        Assert.Equal("Delivery of 28 litres", play.Text(Mobile + "/Content/Full/Text"));
        Assert.Equal("52", play.Text(Mobile + "/Content/Full/Cost"));
        Assert.Equal("31", play.Text(Mobile + "/Content/Half/Cost"));

        // 200 - 31 = 169. The car hasn't moved, so the fuel is 0.3 + 0.35 = 0.65, and the map
        // closes.
        play.Do(Buy(Mobile, "Half"), "wait 0.2");
        Assert.Equal(169, PlayerPrefs.GetInt("player_money"));
        Assert.Equal(0.65f, PlayerPrefs.GetFloat("fuel_Hatchback"), 4);
        Assert.False(play.Obj("Canvas/BigMap").activeSelf);
    }
}
