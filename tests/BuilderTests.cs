// The builder's job at the building site (Build_info, Build_mission): the generator set on
// its place and fuelled powers the mixer, wood lays a section's workforms, the mixer's bucket
// pours its concrete; the next mission clears the set sections. Then the phone's buildings panel.
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BuilderTests
{
    const string Site = "Building_site(Clone)";
    const string Button = "Canvas/PlayerControl/Button_pick_up";

    /// <summary>The builder at that level, at that hour, before the city loads.</summary>
    static Play Saved(int hour, int level = 1)
    {
        var play = new Play().Start();
        PlayerPrefs.SetFloat("time_world_h", hour);
        PlayerPrefs.SetInt("Builderlvl", level);
        return play;
    }

    /// <summary>The city, the player at the site.</summary>
    static Play AtSite(Play play) { return play.City().Do("enter Warps/Building_site Player", "wait 0.5"); }

    static void StartMission(Play play) { play.Do("send " + Site + " Take_Messages Start_mission", "wait 0.1"); }

    /// <summary>The generator the player set on its place: let go of, it is out of the site.</summary>
    const string Planted_generator = "/Generator";

    /// <summary>The player walks up to a thing of the site (or "/name" of the scene), presses
    /// the button and walks away.</summary>
    static void Press(Play play, string thing)
    {
        var go = play.Obj(thing.StartsWith("/") ? thing.Substring(1) : Site + "/" + thing).transform;
        play.Do("enter Player " + Path(go), "send " + Button + " Press");
        play.Do("exit Player " + Path(go));
    }

    /// <summary>Where a thing is now: taken, it is in the hands.</summary>
    static string Path(Transform t) { return t.parent ? Path(t.parent) + "/" + t.name : t.name; }

    static void Carry(Play play, string from, string to) { Press(play, from); Press(play, to); }

    static string Place(int section, int workform) { return "House/Section_" + section + "/Workform_" + workform + "/Place"; }

    static void Plant(Play play, int section)
    {
        for (int j = 0; j < 2; j++) Carry(play, "Stocks/Wood", Place(section, j));
    }

    static void Mix(Play play)
    {
        foreach (var ingredient in new[] { "Cement", "Sand", "Stone", "Water" }) Carry(play, "Stocks/" + ingredient, "Mixer");
    }

    static int Stage(int section) { return PlayerPrefs.GetInt("build_element" + section + "_0"); }

    static string Message(Play play) { return play.Text("Canvas/HUD/Message/Text"); }

    [Fact]
    public void A_mission_lays_and_pours_its_section_and_pays()
    {
        using var play = AtSite(Saved(8));
        StartMission(play);
        Assert.Equal(0.5f, play.Cam<UI_element>().speed_time);
        Assert.True(play.Get<IK_Manager>("Player").mission);
        Assert.False(play.Obj(Site + "/WarpPoint").activeSelf);
        Assert.Equal(new[] { 1, 0, 0 }, new[] { Stage(0), Stage(1), Stage(2) });
        Assert.Equal("Cement(Clone)", play.Get<IK_Manager_AI>(Site + "/Builders/Builder_0").obj_in_hands.name);

        Carry(play, "Generator", "Generator_place");
        Assert.Equal("Stock", play.Obj(Planted_generator.Substring(1)).tag);
        Plant(play, 0);
        Assert.Equal(2, Stage(0));

        // without power the mixer waits; a canister in the generator starts it
        Mix(play);
        play.Do("wait 3.1");
        var need_energy = play.Obj(Site + "/Mixer/UI/Panel/Need_energy");
        Assert.True(need_energy.activeSelf);
        Assert.Equal("0/2", play.Text(Site + "/Mixer/UI/Panel/Buckets"));
        Carry(play, "Stocks/Canisters", Planted_generator);
        Assert.False(need_energy.activeSelf);
        // it burns by game time: half a tank in 50 s, nothing while the big map pauses the game
        var generator = play.Get<Generator>(Planted_generator.Substring(1));
        Assert.InRange(generator.fuel, 0.49f, 0.5f);
        play.Do("send \"Main Camera\" Button_ShowBigMap", "wait 0.1");
        Assert.Equal(0f, Time.timeScale);
        float fuel = generator.fuel;
        play.Do("wait 2");
        Assert.Equal(fuel, generator.fuel);
        play.Do("send \"Main Camera\" Button_ShowBigMap", "wait 0.1");
        play.Do("wait 3.1");
        Assert.Equal("1/2", play.Text(Site + "/Mixer/UI/Panel/Buckets"));
        Assert.Equal("0/1", play.Text(Site + "/Mixer/UI/Panel/Water"));

        Carry(play, "Mixer/Buckets", Place(0, 0));
        Assert.Equal(3, Stage(0));
        Assert.Equal(200 + 100 + 50, PlayerPrefs.GetInt("player_money"));
        Assert.Equal(25f, PlayerPrefs.GetFloat("Builderexp"));
        Assert.Equal("0103", PlayerPrefs.GetString("id_complete_aim"));
        Assert.Equal(1, PlayerPrefs.GetInt("Build_mission"));
        Assert.True(UI_element.time_world_h > 10);
        Assert.Equal(1f, play.Cam<UI_element>().speed_time);
        Assert.False(play.Get<IK_Manager>("Player").mission);
        Assert.True(play.Obj(Site + "/WarpPoint").activeSelf);
    }

    [Fact]
    public void Set_sections_are_cleared_the_next_day_stages_outlast_a_restart_and_a_finished_house_says_so()
    {
        using var play = Saved(8);
        PlayerPrefs.SetInt("build_element0_0", 3);
        PlayerPrefs.SetInt("Build_mission", 1);
        AtSite(play);
        StartMission(play);
        Assert.Equal(new[] { 4, 1 }, new[] { Stage(0), Stage(1) });

        // each workform comes away with its garbage; the box counts each once
        Carry(play, Place(0, 0), "Stocks/Construction_box");
        Assert.Equal(4, Stage(0));
        Carry(play, Place(0, 1), "Stocks/Construction_box");
        Assert.Equal(5, Stage(0));
        Assert.Equal("2/6", play.Text(Site + "/Stocks/Construction_box/UI/Panel/Text"));

        // the generator stands in place from the second mission on
        Carry(play, "Stocks/Canisters", "Generator");
        Plant(play, 1);
        Mix(play);
        play.Do("wait 3.1");
        Carry(play, "Mixer/Buckets", Place(1, 1));
        Assert.Equal(2, PlayerPrefs.GetInt("Build_mission"));

        // a section poured today sets by the next mission
        UI_element.Set_World_Time(8, 0);
        StartMission(play);
        Assert.Equal(new[] { 5, 4, 1 }, new[] { Stage(0), Stage(1), Stage(2) });

        // after a restart, each section as saved; with the last one done, the house is finished
        PlayerPrefs.SetInt("build_element2_0", 5);
        AtSite(play.Start());
        Assert.Equal(new[] { 5, 4, 5 }, new[] { 0, 1, 2 }.Select(i => play.Get<Build_Element>(Site + "/House/Section_" + i).state));
        UI_element.Set_World_Time(8, 0);
        StartMission(play);
        Assert.Equal("The house is finished", Message(play));
        Assert.False(play.Cam<UI_element>().isMission);
    }

    [Fact]
    public void The_site_takes_on_from_7_to_10_who_meets_the_demands_and_is_not_tired()
    {
        using var play = AtSite(Saved(5, 0));
        StartMission(play);
        Assert.Equal("The building site works from 7 to 10 in the morning: come back then", Message(play));

        UI_element.Set_World_Time(8, 0);
        StartMission(play);
        Assert.Equal("You do not meet the builder's demands yet: see the jobs on the phone", Message(play));
        Assert.False(play.Cam<UI_element>().isMission);

        PlayerPrefs.SetFloat("Muscles", 0.6f);
        PlayerPrefs.SetInt("hat3", 1);
        Needs.amount_energy = 0.1f;
        StartMission(play);
        Assert.False(play.Cam<UI_element>().isMission);

        Needs.amount_energy = 0.9f;
        StartMission(play);
        Assert.True(play.Cam<UI_element>().isMission);
        Assert.Equal(1, Stage(0));
    }

    [Fact]
    public void Hands_only_let_go_of_a_dragged_object_even_by_a_stock()
    {
        using var play = new Play().Start();
        PlayerPrefs.SetInt("Pizza_deliverylvl", 1);
        PlayerPrefs.SetInt("Garbagerlvl", 20);
        play.City().Do("enter Depot/Gate Player", "wait 0.5", "send Canvas/HUD/Talking/Button_skip Press", "wait 0.1");
        const string job = "Garbage_job(Clone)", stock = "Scooter(Clone)/Box/Stock";
        int bin = Enumerable.Range(0, Scenes.GarbageBins.Length).First(k => play.Obj(job + "/Points/point_" + k + "/Parking").activeSelf);
        var at = Scenes.GarbageBins[bin];
        play.Do("send \"Main Camera\" GetInVehicle @Garbage_car(Clone)", "wait 0.1", "move Garbage_car(Clone) " + at.x + " 0 " + at.z, "send " + job + " Take_Message " + bin, "wait 3.2");
        play.Do("enter Player " + job + "/Points/point_" + bin + "/Garbage_container", "send " + Button + " Press", "enter Player " + stock, "send " + Button + " Press");
        Assert.False(play.Get<IK_Manager>("Player").is_Pick_Up);
        Assert.Equal(0, play.Get<Obj_stock>(stock).Count);
        Assert.DoesNotContain("Exception", play.Log.ToString());
    }

    [Fact]
    public void The_buildings_panel_shows_what_is_owned_and_places_it_on_the_map()
    {
        using var play = new Play().Start();
        PlayerPrefs.SetInt("b_pizzeria", 1);
        const string panel = "Canvas/BigMap/Phone/Buildings";
        play.City().Do("send \"Main Camera\" Button_ShowBigMap", "wait 1", "send Canvas/BigMap/Phone/Icons/Buildings Press");
        Assert.True(play.Obj(panel + "/Content/Pizzeria/Check").activeSelf);
        Assert.False(play.Obj(panel + "/Content/Hotel/Check").activeSelf);
        Assert.False(play.Obj(panel + "/Content/Pizzeria/Not_owned").activeSelf);
        Assert.Equal(Color.white, play.Get<Image>(panel + "/Content/Pizzeria/Icon").color);
        Assert.Equal(Color.gray, play.Get<Image>(panel + "/Content/Hotel/Icon").color);
        Assert.Equal("You get money 500/Day", play.Text(panel + "/Content/Pizzeria/Income"));

        play.Do("send " + panel + "/Content/Pizzeria Press");
        Assert.Equal("Pizzeria", play.Text(panel + "/Choise/Name"));
        play.Do("send " + panel + "/Choise/Button_show Press");
        Assert.Equal(1, PlayerPrefs.GetInt("map_status_1"));
        Assert.False(play.Obj(panel + "/Choise").activeSelf);
        play.Do("send " + panel + "/Content/Pizzeria Press", "send " + panel + "/Choise/Button_hide Press");
        Assert.Equal(0, PlayerPrefs.GetInt("map_status_1"));
    }
}
