// The city scene, entered from the menu, and the options it applies.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CityTests
{
    [Fact]
    public void The_clock_turns_night_at_20_and_day_at_7_and_is_saved_on_leaving()
    {
        using var play = new Play().Start();
        // The hour saved as 18 reads 19 one second after the city loads. It turns to 20, with the
        // night sky, after another 59 seconds.
        PlayerPrefs.SetFloat("time_world_h", 18);
        play.City().Do("wait 1");
        var ui = play.Cam<UI_element>();
        Assert.Equal(19f, UI_element.time_world_h);
        Assert.Same(ui.sky_day, RenderSettings.skybox);
        Assert.StartsWith("19:0", play.Text("Canvas/HUD/Time/Text"));
        play.Do("wait 59");
        Assert.Equal(20f, UI_element.time_world_h);
        Assert.Same(ui.sky_night, RenderSettings.skybox);
        // Expected intensity at hour 20 is Lerp(0, 0.9, 2 - 20/12) = 0.9 * 0.333 = 0.3, compared
        // to three decimals.
        Assert.Equal(Mathf.Lerp(0, 0.9f, 2 - 20 / 12f), ui.dir_Light.intensity, 3);

        // Setting 6:58 and waiting 1 s crosses 7 and brings the day sky back. Loading the menu
        // saves the hour, here 7.
        UI_element.Set_World_Time(6, 58);
        play.Do("wait 1");
        Assert.Same(ui.sky_day, RenderSettings.skybox);
        play.Do("load Menu");
        Assert.Equal(7f, PlayerPrefs.GetFloat("time_world_h"));
    }

    [Fact]
    public void Money_raised_in_prefs_shows_on_the_counter_after_the_add_animation()
    {
        using var play = new Play().Start().City();
        // Prefs are raised from 200 to 500 behind the counter. Within 0.1 s the add label shows
        // the difference, +$300, while the counter still lags.
        PlayerPrefs.SetInt("player_money", 500);
        play.Do("wait 0.1");
        Assert.Equal("+$300", play.Text("Canvas/HUD/Money/Add"));
        Assert.NotEqual("$500", play.Text("Canvas/HUD/Money/Text"));
        // Five seconds cover the add animation, after which the counter reads the new sum.
        play.Do("wait 5");
        Assert.Equal("$500", play.Text("Canvas/HUD/Money/Text"));
    }

    [Fact]
    public void Congratulations_queue_while_one_is_open_and_the_licence_card_turns()
    {
        using var play = new Play().Start().City();
        var ui = play.Cam<UI_element>();
        var popup = play.Obj("Canvas/Congratulation");
        // The second call arrives while the first popup is open, so it waits in the queue. The
        // first popup shows 100$ and no work image.
        ui.Congratulation(3, 100, 0);
        ui.Congratulation(2, 0, 1);
        Assert.True(popup.activeSelf);
        Assert.Equal("100$", play.Text("Canvas/Congratulation/Money"));
        Assert.False(play.Obj("Canvas/Congratulation/Image_work").activeSelf);

        // OK on the first popup brings up the queued one, with the Garbager work image. OK again
        // closes the popup.
        play.Do("send Canvas/Congratulation/Button_ok Press");
        Assert.True(popup.activeSelf);
        Assert.True(play.Obj("Canvas/Congratulation/Image_work").activeSelf);
        Assert.Equal("Garbager", play.Get<Image>("Canvas/Congratulation/Image_work").sprite.name);
        play.Do("send Canvas/Congratulation/Button_ok Press");
        Assert.False(popup.activeSelf);

        // Each press flips the licence card, first to the back and then to the front again.
        play.Do("send \"Main Camera\" Button_Rotate_Driving_Licence");
        Assert.Equal("rotate_Driving_Licence_back", ui.anim_Driving_Licence.CurrentState);
        play.Do("send \"Main Camera\" Button_Rotate_Driving_Licence");
        Assert.Equal("rotate_Driving_Licence_front", ui.anim_Driving_Licence.CurrentState);
    }

    [Fact]
    public void The_big_map_opens_paused_and_closes_with_the_start_animation()
    {
        using var play = new Play().Start().City();
        var gameUI = play.Cam<GameUI>();
        // Opening the big map sets timeScale to 0, enables the map camera, hides the walking
        // controls and disables the follow camera.
        play.Do("send \"Main Camera\" Button_ShowBigMap");
        Assert.True(gameUI.panels.bigMap.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(gameUI.mapUI.bigMapView.enabled);
        Assert.False(gameUI.panels.playerControl.activeSelf);
        Assert.False(play.Cam<PlayerCamera>().enabled);
        // The test pins 220 as the map camera's size for an argument of 20.
        play.Do("send \"Main Camera\" MapSize 20");
        Assert.Equal(220f, gameUI.mapUI.bigMapView.orthographicSize);

        var camera = play.Obj("Main Camera").transform;
        // Closing sets timeScale back to 1 and enables the follow camera. The start animation then
        // lifts the camera more than 20 units above the player.
        play.Do("send \"Main Camera\" Button_ShowBigMap");
        Assert.False(gameUI.panels.bigMap.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(play.Cam<PlayerCamera>().enabled);
        var player = play.Obj("Player").transform.position;
        Assert.True(camera.position.y > player.y + 20, "the start animation lifts the camera");
    }

    [Fact]
    public void A_legend_toggle_saves_its_marker_and_shows_it_on_the_map()
    {
        using var play = new Play().Start().City();
        var hotel = play.Get<Radar_target>("Places/Hotel");
        var beach = play.Get<Radar_target>("Places/Beach");
        // At the start the hotel is inside the radar border and the beach is not.
        Assert.True(hotel.radar_source.isInBorder);
        Assert.False(beach.radar_source.isInBorder);
        // Legend toggles are saved by index (Beach is 2, Hotel is 0). Turning one on gives its
        // icon full alpha, and turning one off sets the alpha to 0.5.
        play.Do("send \"Main Camera\" Button_ShowBigMap", "toggle Canvas/BigMap/Legend/Beach true");
        Assert.Equal(1, PlayerPrefs.GetInt("map_status_2"));
        Assert.Equal(1f, beach.radar_source.radar_icon.GetComponent<SpriteRenderer>().color.a);
        play.Do("toggle Canvas/BigMap/Legend/Hotel false");
        Assert.Equal(0, PlayerPrefs.GetInt("map_status_0"));
        Assert.Equal(0.5f, hotel.radar_source.radar_icon.GetComponent<SpriteRenderer>().color.a);
    }

    [Fact]
    public void Radar_targets_hide_unhide_and_removing_one_renumbers_the_rest()
    {
        using var play = new Play().Start();
        // buy_car 1 puts the hatchback in the city, with a radar icon named after it.
        PlayerPrefs.SetInt("buy_car", 1);
        play.City();
        var list = play.Cam<GameUI>().mapUI.radar_source;
        var scooter = play.Get<Radar_target>("Scooter(Clone)");
        var car = play.Get<Radar_target>("Hatchback(Clone)");
        Assert.Contains(scooter.radar_source, list);
        Assert.Equal("Radar_Target___Hatchback(Clone)", car.radar_source.radar_icon.name);

        scooter.Disable_non_deactive();
        Assert.False(scooter.radar_source.radar_icon.gameObject.activeSelf);
        scooter.Enable();
        Assert.True(scooter.radar_source.radar_icon.gameObject.activeSelf);

        // The car sits before the scooter in the list. Removing it moves the scooter down one id
        // after 0.1 s, and the scooter's id still indexes the list.
        int scooterId = scooter.radar_source.id_radar;
        var icon = car.radar_source.radar_icon.gameObject;
        car.Add_Remove_Target(false);
        play.Do("wait 0.1");
        Assert.DoesNotContain(car.radar_source, list);
        Assert.Equal(scooterId - 1, scooter.radar_source.id_radar);
        Assert.Same(scooter.radar_source, list[scooter.radar_source.id_radar]);
        // Comparing with == uses Unity's overload, which treats a destroyed object as null;
        // Assert.Null would see the live C# reference.
        Assert.True(icon == null);
    }

    [Fact]
    public void Stored_clothes_dress_the_player()
    {
        using var play = new Play().Start();
        // Body 6 replaces only material slot 1, and slot 0 keeps male_0. The stored hat is
        // instanced as a child of pos_Head.
        PlayerPrefs.SetInt("id_body1", 6);
        PlayerPrefs.SetString("id_header", "Hat_3");
        play.City();
        var body = play.Get<Player_body>("Player");
        Assert.Equal("male_6", body.mesh.materials[1].name);
        Assert.Equal("male_0", body.mesh.materials[0].name);
        Assert.Equal("Hat_3(Clone)", body.temp_cap.name);
        Assert.Same(body.pos_Head, body.temp_cap.transform.parent);
    }

    [Fact]
    public void Controls_follow_the_camera_and_the_pool_hands_out_objects_by_name()
    {
        using var play = new Play().Start().City();
        var panels = play.Cam<GameUI>().panels;
        Assert.True(panels.playerControl.activeSelf);
        Assert.False(panels.vehicleControl.activeSelf);
        // Getting into the scooter swaps the walking panel for the vehicle panel. Getting out
        // swaps them back, and the player object is active.
        play.Do("send \"Main Camera\" GetInVehicle @Scooter(Clone)");
        Assert.True(panels.vehicleControl.activeSelf);
        Assert.False(panels.playerControl.activeSelf);
        play.Do("send \"Main Camera\" GetOutVehicle");
        Assert.True(panels.playerControl.activeSelf);
        Assert.True(play.Obj("Player").activeSelf);

        var pool = play.Cam<Pool>();
        // Three requests for the same name give three distinct active objects named like clones. A
        // name the pool lacks gives null.
        var a = pool.Instantiate_obj("Wood");
        var b = pool.Instantiate_obj("Wood");
        var c = pool.Instantiate_obj("Wood");
        Assert.Equal("Wood(Clone)", a.name);
        Assert.True(a.activeSelf && b.activeSelf && c.activeSelf);
        Assert.Equal(3, new[] { a, b, c }.Distinct().Count());
        Assert.Null(pool.Instantiate_obj("Piano"));
    }

    [Fact]
    public void The_city_applies_the_stored_sound_and_traffic_options()
    {
        using var play = new Play().Start();
        // Sound 0 disables the camera's AudioListener, and the stored traffic density becomes the
        // spawner's Amount unchanged.
        PlayerPrefs.SetInt("option_sound", 0);
        PlayerPrefs.SetInt("option_traf_dencity", 30);
        play.City();
        Assert.False(play.Cam<AudioListener>().enabled);
        Assert.Equal(30, play.Cam<TSTrafficSpawner>().Amount);
    }
}
