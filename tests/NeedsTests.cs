// Needs, aims and dreams (Objectives_manager) and the mission messages they speak through.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Checks Objectives_manager in the city. The three need bars are read from PlayerPrefs, drain over
/// time and are saved on leaving. Aims fill three slots and are completed by writing an id to the
/// id_complete_aim pref. Payments are refused when a need would fall too low, the dream follows
/// player_money, and Mission_Message shows banner and talk texts. City writes the needs after the
/// menu start but before the city loads, so the city reads them on load, and most checks set a
/// pref, wait briefly and read the manager or the HUD.
/// </summary>
public class NeedsTests
{
    const string Objectives = "Canvas/MiniMap/Objectives";

    /// <summary>The city after the story, so the aims are generated and no mission speaks.</summary>
    static Play City(float hungry, float energy, float mood)
    {
        var play = new Play().Start();
        PlayerPrefs.SetFloat("amount_hungry", hungry);
        PlayerPrefs.SetFloat("amount_energy", energy);
        PlayerPrefs.SetFloat("amount_mood", mood);
        return play.City();
    }

    [Fact]
    public void The_bars_show_the_stored_needs_drain_with_time_and_are_saved_on_leaving()
    {
        using var play = City(0.8f, 0.6f, 0.5f);
        float hungry = play.Get<Image>(Objectives + "/Needs/Hungry").fillAmount;
        Assert.Equal(0.8f, hungry, 2);
        Assert.Equal(0.6f, play.Get<Image>(Objectives + "/Needs/Energy").fillAmount, 2);
        Assert.Equal(0.5f, play.Get<Image>(Objectives + "/Needs/Mood").fillAmount, 2);
        var needs = play.Get<Objectives_manager>(Objectives).needs;
        // All three drain speeds are set to 1 so that the loss shows clearly after a 10 s wait.
        needs.speed_hungry = needs.speed_energy = needs.speed_mood = 1;
        play.Do("wait 10");
        float drained = play.Get<Image>(Objectives + "/Needs/Hungry").fillAmount;
        Assert.True(drained < hungry - 0.02f, "hunger drains");
        Assert.True(play.Get<Image>(Objectives + "/Needs/Energy").fillAmount < 0.58f, "energy drains");
        // Loading the menu must write the drained values back to PlayerPrefs.
        play.Do("load Menu");
        Assert.Equal(drained, PlayerPrefs.GetFloat("amount_hungry"), 2);
        Assert.True(PlayerPrefs.GetFloat("amount_mood") < 0.5f);
    }

    [Fact]
    public void Aims_fill_the_three_slots_and_the_id_a_job_writes_completes_one_for_mood_and_a_new_one()
    {
        using var play = City(0.9f, 0.9f, 0.3f);
        var o = play.Get<Objectives_manager>(Objectives);
        // The 90 s wait lets the generator fill all three slots; "-2" marks an empty slot.
        play.Do("wait 90");
        for (int i = 0; i < 3; i++)
        {
            Assert.NotEqual("-2", o.id_aim[i]);
            Assert.True(play.Obj(Objectives + "/Aims/Aim_" + i).activeSelf);
            Assert.NotEqual("", play.Text(Objectives + "/Aims/Aim_" + i + "/Panel/Description"));
        }
        string id = o.id_aim[2];
        // The first two digits of the id index aim_types and the rest index that type's aims, so
        // an id "0312" would read type 3, aim 12.
        float value = o.aim_types[int.Parse(id.Substring(0, 2))].aims[int.Parse(id.Substring(2))].add_mood_value;
        float mood = o.needs.amount_mood;
        // Writing the id completes the aim. Within a frame or so the manager resets the pref to
        // "-1", empties the slot and sets new_amount_mood to the current mood plus the aim's
        // add_mood_value.
        PlayerPrefs.SetString("id_complete_aim", id);
        play.Do("wait 0.02");
        Assert.Equal(mood + value, o.needs.new_amount_mood, 2);
        Assert.Equal("-2", o.id_aim[2]);
        Assert.Equal("-1", PlayerPrefs.GetString("id_complete_aim"));
        // amount_mood climbs toward that target for about 5 s, the slot's panel then hides, and
        // about 8 s later a fresh aim fills the slot.
        play.Do("wait 5.5");
        Assert.True(o.needs.amount_mood > mood + value - 0.02f, "the mood rose by the aim's value");
        Assert.False(play.Obj(Objectives + "/Aims/Aim_2").activeSelf);
        play.Do("wait 8");
        Assert.NotEqual("-2", o.id_aim[2]);
        Assert.True(play.Obj(Objectives + "/Aims/Aim_2").activeSelf);
    }

    [Fact]
    public void An_aim_completed_while_the_mood_still_rises_waits_its_turn_and_both_slots_are_hidden()
    {
        using var play = City(0.9f, 0.9f, 0.3f);
        var o = play.Get<Objectives_manager>(Objectives);
        play.Do("wait 90");
        string first = o.id_aim[2], second = o.id_aim[0];
        PlayerPrefs.SetString("id_complete_aim", first);
        // The second completion arrives while the mood from the first is still rising, so slot 0
        // keeps its id until the first has finished.
        play.Do("wait 0.5");
        PlayerPrefs.SetString("id_complete_aim", second);
        play.Do("wait 0.5");
        Assert.Equal(second, o.id_aim[0]);
        play.Do("wait 5");
        Assert.False(play.Obj(Objectives + "/Aims/Aim_2").activeSelf);
        Assert.Equal("-2", o.id_aim[0]);
        play.Do("wait 5.5");
        Assert.False(play.Obj(Objectives + "/Aims/Aim_0").activeSelf);
        play.Do("wait 8");
        Assert.NotEqual("-2", o.id_aim[2]);
    }

    [Fact]
    public void An_aim_shown_while_another_completes_resets_its_own_animation()
    {
        using var play = City(0.9f, 0.9f, 0.3f);
        var o = play.Get<Objectives_manager>(Objectives);
        o.StopAllCoroutines(); // no generated aim comes between
        o.Take_aim(2, 4, 0);
        play.Do("wait 4.1");
        o.Take_aim(0, 3, 0);
        PlayerPrefs.SetString("id_complete_aim", "0400");
        // After "0400" completes, slot 0's effects animator is back in Null while slot 2 plays
        // Stars.
        play.Do("wait 4.1");
        Assert.Equal("Null", o.aim_sources[0].anim_effects.CurrentState);
        Assert.Equal("Stars", o.aim_sources[2].anim_effects.CurrentState);
    }

    [Fact]
    public void A_payment_is_refused_at_or_below_015_with_the_advice_shown()
    {
        using var play = City(0.9f, 0.1f, 0.5f);
        var o = play.Get<Objectives_manager>(Objectives);
        // Energy of 0.1 is at or below 0.15, so even a zero cost is refused and the advice banner
        // shows for about 5 s.
        Assert.False(o.Remove_energy(0));
        Assert.Equal("You are too tired. Sleep first!", play.Text("Canvas/HUD/Message/Text"));
        Assert.Equal("Message_Enable", play.Get<Animator>("Canvas/HUD/Message").CurrentState);
        play.Do("wait 5.2");
        Assert.Equal("Message_Disable", play.Get<Animator>("Canvas/HUD/Message").CurrentState);

        Needs.amount_energy = 0.5f;
        // 0.5 - 0.2 leaves 0.3, above the limit, so the payment succeeds and is taken from the
        // static Needs.amount_energy.
        Assert.True(o.Remove_energy(0.2f));
        Assert.Equal(0.3f, Needs.amount_energy, 3);

        Needs.amount_hungry = 0.2f;
        // 0.2 is above 0.15, but 0.2 - 0.1 would leave 0.1, so the limit applies to what would
        // remain.
        Assert.False(o.Remove_hungry(0.1f));
        Assert.Equal("You are too hungry. Eat something first!", play.Text("Canvas/HUD/Message/Text"));
    }

    [Fact]
    public void The_next_dream_is_reached_when_money_passes_its_cost()
    {
        using var play = City(0.9f, 0.9f, 0.3f);
        var o = play.Get<Objectives_manager>(Objectives);
        Assert.Equal("Buy a scooter 1000$", play.Text(Objectives + "/Dream/Panel/Description"));
        // 999 is short of the scooter's 1000, so id_dream stays 0; 1500 passes it, moves on to
        // dream 1 and shows the congratulation with the scooter sprite.
        PlayerPrefs.SetInt("player_money", 999);
        play.Do("wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt("id_dream"));
        PlayerPrefs.SetInt("player_money", 1500);
        play.Do("wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("id_dream"));
        Assert.Equal("Buy a car 5000$", play.Text(Objectives + "/Dream/Panel/Description"));
        Assert.True(play.Obj("Canvas/Congratulation").activeSelf);
        Assert.Equal("Your dream came true!", play.Text("Canvas/Congratulation/Description"));
        Assert.Equal("Dream_scooter", play.Get<Image>("Canvas/Congratulation/Image_dream").sprite.name);
        Assert.True(o.needs.amount_mood > 0.99f);
    }

    [Fact]
    public void A_mission_message_with_more_sends_than_lines_ends_on_its_last_line()
    {
        using var play = City(0.9f, 0.9f, 0.5f);
        var o = play.Get<Objectives_manager>(Objectives);
        // the banner, as the two-argument callers send it: message sources, localized by key
        for (int i = 0; i < 3; i++) o.message_manager.SendMessage_text(false, o);
        // Three sends over the message sources end on the last line, and this two-argument form
        // never opens the Talking panel.
        Assert.Equal("You are too tired. Sleep first!", play.Text("Canvas/HUD/Message/Text"));
        Assert.Equal("Message_Enable", play.Get<Animator>("Canvas/HUD/Message").CurrentState);
        Assert.False(play.Obj("Canvas/HUD/Talking").activeSelf);

        // the failure banner over test texts only
        var fail = new Mission_Message { key_localize_message_text = new string[0], test_message_text = new[] { "one", "two" }, message_sources = new Mission_Message.Message_source[0] };
        // With two test texts and three sends, the third stays on "two" instead of running past
        // the end.
        for (int i = 0; i < 3; i++) fail.SendMessage_text_fail();
        Assert.Equal("two", play.Text("Canvas/HUD/Message/Text"));

        // talk over test texts only closes after its 6 s
        var talk = new Mission_Message { key_localize_message_text = new string[0], test_message_text = new[] { "hello" }, message_sources = new Mission_Message.Message_source[0] };
        // The final true sends the text to the Talking panel; sending twice must still close it
        // after 6 s and log no errors.
        talk.SendMessage_text(false, o, 0, true);
        talk.SendMessage_text(false, o, 0, true);
        play.Do("wait 0.2");
        Assert.True(play.Obj("Canvas/HUD/Talking").activeSelf);
        Assert.Equal("hello", play.Text("Canvas/HUD/Talking/Text"));
        play.Do("wait 6.1");
        Assert.False(play.Obj("Canvas/HUD/Talking").activeSelf);
        Assert.Empty(Engine.Errors);
    }
}
