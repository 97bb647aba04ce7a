// The menu scene, from the start.
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Starts the menu scene through Play and checks the first-launch defaults in PlayerPrefs, the
/// localized texts, the panel switching done by Button_enter messages to the main camera, and the
/// options and privacy forms. Calling Start again on the same Play acts as a second launch that
/// reads what the first one stored. Some checks change PlayerPrefs while the scene runs and then
/// wait briefly, so the scene must notice stored values without a restart.
/// </summary>
public class MenuTests
{
    [Fact]
    public void First_launch_writes_the_defaults_in_english_and_a_second_start_keeps_changes()
    {
        using var play = new Play().Start();
        Assert.Equal(1, PlayerPrefs.GetInt("First_start"));
        Assert.Equal(200, PlayerPrefs.GetInt("player_money"));
        Assert.Equal(13, PlayerPrefs.GetInt("option_traf_dencity"));
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("Muscles"));
        Assert.Equal(7f, PlayerPrefs.GetFloat("time_world_h"));
        Assert.Equal(1, PlayerPrefs.GetInt("buy_car_12"));
        // Hunger and mood are only checked within a range, so the first launch need not write one
        // fixed value for them.
        Assert.InRange(PlayerPrefs.GetFloat("amount_hungry"), 0.8f, 0.96f);
        Assert.InRange(PlayerPrefs.GetFloat("amount_mood"), 0.5f, 0.82f);
        Assert.Equal("Play", play.Text("Canvas/Panel_icons/Button_play/Text"));

        PlayerPrefs.SetInt("player_money", 999);
        // The second Start finds First_start already set, so the 999 written above must survive
        // instead of being reset to 200.
        play.Start();
        Assert.Equal(999, PlayerPrefs.GetInt("player_money"));
    }

    [Fact]
    public void A_russian_first_launch_shows_russian_texts()
    {
        // The UI culture is saved and restored in finally so that the Russian launch cannot leak
        // into later tests.
        var culture = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
        try
        {
            using var play = new Play().Start();
            Assert.Equal(1, PlayerPrefs.GetInt("language"));
            Assert.Equal("Играть", play.Text("Canvas/Panel_icons/Button_play/Text"));
        }
        finally { CultureInfo.CurrentUICulture = culture; }
    }

    [Fact]
    public void Menu_panels_switch_only_while_the_start_animation_is_off_and_play_loads_the_city()
    {
        using var play = new Play().Start();
        var icons = play.Obj("Canvas/Panel_icons");
        var options = play.Obj("Canvas/Panel_options");
        play.Do("send \"Main Camera\" Button_enter 1");
        Assert.True(options.activeSelf);
        Assert.False(icons.activeSelf);
        play.Do("send \"Main Camera\" Button_enter 0");
        Assert.True(icons.activeSelf);
        Assert.False(options.activeSelf);

        // Sending 0 while the icons already show starts the Anim_start animation, and while it
        // runs a switch to options is ignored.
        play.Do("send \"Main Camera\" Button_enter 0");
        Assert.True(play.Get<Animator>("Canvas/Anim_start").enabled);
        play.Do("send \"Main Camera\" Button_enter 1");
        Assert.False(options.activeSelf);

        // A value of -1 is the play button and loads the SmallCityTouch scene.
        play.Do("send \"Main Camera\" Button_enter -1");
        Assert.Equal("SmallCityTouch", Engine.ActiveScene);
    }

    [Fact]
    public void Options_switch_sound_language_and_traffic_density()
    {
        using var play = new Play().Start();
        // A density of 40 shows as a full slider, but half a slider stores 22 rather than 20, so
        // the slider is not a plain share of 40.
        PlayerPrefs.SetInt("option_traf_dencity", 40);
        play.Do("send \"Main Camera\" Button_enter 1");
        Assert.Equal(1f, play.Get<Slider>("Canvas/Panel_options/Slider_traffic").value);

        // Each Button_Sounds message toggles option_sound; off dims the icon to alpha 0.3 and
        // shows an overlay, and a second press restores alpha 1.
        play.Do("send Canvas/Panel_options Button_Sounds");
        Assert.Equal(0, PlayerPrefs.GetInt("option_sound"));
        Assert.Equal(0.3f, play.Get<Image>("Canvas/Panel_options/Button_sound/Image_sound").color.a);
        Assert.True(play.Obj("Canvas/Panel_options/Button_sound/Panel_image_sound").activeSelf);
        play.Do("send Canvas/Panel_options Button_Sounds");
        Assert.Equal(1f, play.Get<Image>("Canvas/Panel_options/Button_sound/Image_sound").color.a);

        // Language 1 turns both this label and the play button, which is already on screen, into
        // Russian at once.
        play.Do("send Canvas/Panel_options Button_language");
        Assert.Equal(1, PlayerPrefs.GetInt("language"));
        Assert.Equal("Русский", play.Text("Canvas/Panel_options/Button_language/Text"));
        Assert.Equal("Играть", play.Text("Canvas/Panel_icons/Button_play/Text"));

        play.Do("slide Canvas/Panel_options/Slider_traffic 0.5");
        Assert.Equal(22, PlayerPrefs.GetInt("option_traf_dencity"));
    }

    [Fact]
    public void A_stored_language_outside_0_and_1_is_left_as_it_is()
    {
        using var play = new Play().Start();
        PlayerPrefs.SetInt("language", 2);
        play.Start();
        // A stored language of 2 makes the start throw IndexOutOfRangeException, and pressing the
        // language button afterwards leaves the 2 unchanged.
        Assert.Contains(Engine.Errors, e => e is System.IndexOutOfRangeException);
        play.Do("send \"Main Camera\" Button_enter 1", "send Canvas/Panel_options Button_language");
        Assert.Equal(2, PlayerPrefs.GetInt("language"));
    }

    [Fact]
    public void Privacy_forms_open_close_and_store_consent()
    {
        using var play = new Play().Start();
        var panel = play.Obj("Canvas/GDPR/PanelPrivacyPolicy");
        // A first launch stores both consents as 1, so the panel starts hidden.
        Assert.Equal(1, PlayerPrefs.GetInt("acceptedAds"));
        Assert.Equal(1, PlayerPrefs.GetInt("acceptedGDPR"));
        Assert.False(panel.activeSelf);

        play.Do("send Canvas/GDPR EnablePanel");
        Assert.True(panel.activeSelf);
        Assert.True(play.Obj("Canvas/GDPR/PanelPrivacyPolicy/FormAds").activeSelf);
        play.Do("send Canvas/GDPR GDPRAds 0");
        Assert.False(panel.activeSelf);

        PlayerPrefs.SetInt("acceptedGDPR", 0);
        // The GDPR form appears within 0.1 s of acceptedGDPR being cleared, with no restart.
        play.Do("wait 0.1");
        Assert.True(play.Obj("Canvas/GDPR/PanelPrivacyPolicy/FormGDPR").activeSelf);
        // Declining GDPR leads on to the ads form instead of closing the panel.
        play.Do("send Canvas/GDPR ButtonGDPR 0");
        Assert.True(play.Obj("Canvas/GDPR/PanelPrivacyPolicy/FormAds").activeSelf);
        play.Do("send Canvas/GDPR GDPRAds 1", "send Canvas/GDPR ButtonGDPR 1");
        Assert.Equal(1, PlayerPrefs.GetInt("acceptedGDPR"));
        Assert.False(panel.activeSelf);

        // With acceptedAds set to 2, the GDPR form that reopens offers no back button.
        PlayerPrefs.SetInt("acceptedAds", 2);
        PlayerPrefs.SetInt("acceptedGDPR", 0);
        play.Do("wait 0.1");
        Assert.False(play.Obj("Canvas/GDPR/PanelPrivacyPolicy/FormGDPR/ButtonBack").activeSelf);

        // the ads form reopened and left unanswered comes back on the next launch
        play.Do("send Canvas/GDPR GDPRAds 1", "send Canvas/GDPR ButtonGDPR 1", "send Canvas/GDPR EnablePanel");
        play.Start();
        Assert.Equal(0, PlayerPrefs.GetInt("acceptedAds"));
        Assert.True(play.Obj("Canvas/GDPR/PanelPrivacyPolicy/FormAds").activeSelf);
    }
}
