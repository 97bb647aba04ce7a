// The phone on the big map in the city: jobs, stats and licences, SMS and the rating
// prompt, calls.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Opens the phone on the city's big map through messages to the main camera, presses its icons and
/// checks each tab against PlayerPrefs. The tabs cover job levels and experience, promotion
/// demands, stats and licences, SMS states with the rating prompt, and calls. Open shows the map,
/// waits 0.1 s and presses one icon. Back returns to the icons, so pressing a tab again rebuilds it
/// from the current prefs. Several prefs are written before City so that the scene reads them on
/// load.
/// </summary>
public class PhoneTests
{
    const string Phone = "Canvas/BigMap/Phone";
    const string Works = Phone + "/Works/Viewport/Content";
    const string Calls = Phone + "/Calls";
    const string Map = "send \"Main Camera\" Button_ShowBigMap";
    const string Back = "send \"Main Camera\" Button_phone -1";

    /// <summary>The big map opened and an icon of the phone tapped.</summary>
    static void Open(Play play, string icon) { play.Do(Map, "wait 0.1", "send " + Phone + "/Icons/" + icon + " Press"); }

    [Fact]
    public void The_jobs_tab_shows_each_jobs_level_and_progress_and_missions_add_experience()
    {
        using var play = new Play().Start();
        PlayerPrefs.SetInt("Garbagerlvl", 1);
        PlayerPrefs.SetFloat("Garbagerexp", 30);
        play.City();
        Open(play, "Works");
        // Garbager at level 1 with 30 experience shows 30/150, so the bar fills 30 / 150 = 0.2.
        Assert.Equal("1", play.Text(Works + "/Garbager/Line_fon/Text_lvl"));
        Assert.Equal("30/150", play.Text(Works + "/Garbager/Line_fon/Text_progress"));
        Assert.Equal(0.2f, play.Get<Image>(Works + "/Garbager/Line_fon/Line_promotion").fillAmount, 3);
        // Not_received shows on a job with no stored level or experience and goes once experience
        // is added.
        Assert.False(play.Obj(Works + "/Garbager/Not_received").activeSelf);
        Assert.True(play.Obj(Works + "/Pizza_delivery/Not_received").activeSelf);

        // The work message adds 15 experience to Pizza_delivery; Back and a fresh press are needed
        // before the tab shows 15/100.
        play.Do("send \"Main Camera\" Take_message_phone_work 00015", Back, "send " + Phone + "/Icons/Works Press");
        Assert.Equal(15f, PlayerPrefs.GetFloat("Pizza_deliveryexp"));
        Assert.Equal("15/100", play.Text(Works + "/Pizza_delivery/Line_fon/Text_progress"));
        Assert.False(play.Obj(Works + "/Pizza_delivery/Not_received").activeSelf);
    }

    [Fact]
    public void Promotion_needs_the_demands_met_else_the_experience_stops_one_below()
    {
        using var play = new Play().Start().City();
        PlayerPrefs.SetFloat("Garbagerexp", 90);
        // From 90 the message would pass the level, but without the demands met the experience
        // stops at 99 and no congratulation shows.
        play.Do("send \"Main Camera\" Take_message_phone_work 01020");
        Assert.Equal(0, PlayerPrefs.GetInt("Garbagerlvl"));
        Assert.Equal(99f, PlayerPrefs.GetFloat("Garbagerexp"));
        Assert.False(play.Obj("Canvas/Congratulation").activeSelf);

        // Raising Pizza_delivery to level 1 meets Garbager's demand, so the same message now
        // promotes Garbager to level 1 with 19 left over and shows the work sprite.
        PlayerPrefs.SetInt("Pizza_deliverylvl", 1);
        play.Do("send \"Main Camera\" Take_message_phone_work 01020");
        Assert.Equal(1, PlayerPrefs.GetInt("Garbagerlvl"));
        Assert.Equal(19f, PlayerPrefs.GetFloat("Garbagerexp"));
        Assert.True(play.Obj("Canvas/Congratulation/Image_arrow").activeSelf);
        Assert.Equal("Garbager", play.Get<Image>("Canvas/Congratulation/Image_work").sprite.name);
    }

    [Fact]
    public void Unmet_demands_are_flagged_at_the_saved_level_and_listed_for_the_job()
    {
        using var play = new Play().Start();
        PlayerPrefs.SetInt("Pizza_deliverylvl", 1);
        play.City();
        Open(play, "Works");
        // With Pizza_delivery at level 1, Pizza_delivery and Thief flag unmet demands at their
        // saved level while Garbager does not.
        Assert.True(play.Obj(Works + "/Pizza_delivery/Button_Arrow").activeSelf);
        Assert.True(play.Obj(Works + "/Thief/Button_Arrow").activeSelf);
        Assert.False(play.Obj(Works + "/Garbager/Button_Arrow").activeSelf);

        // Button_phone_works 2 lists one job's demands: Muscles of 50 and a helmet, with no
        // licence or vehicle needed.
        play.Do("send \"Main Camera\" Button_phone_works 2");
        Assert.True(play.Obj(Works + "/Demands_name").activeSelf);
        Assert.Equal("Muscles", play.Text(Works + "/Demand_char/Line_fon/text_characteristic_needed"));
        Assert.Equal("50", play.Text(Works + "/Demand_char/Line_fon/text_characteristic_value"));
        Assert.Equal("Wear helmet Hat 3", play.Text(Works + "/Demand_clothes/Icon/text_clothes_needed"));
        Assert.True(play.Obj(Works + "/Demand_clothes").activeSelf);
        Assert.False(play.Obj(Works + "/Demand_licence").activeSelf);
        Assert.False(play.Obj(Works + "/Demand_vehicle").activeSelf);
    }

    [Fact]
    public void Stats_show_their_prefs_and_the_licence_card_only_the_licences_owned()
    {
        using var play = new Play().Start();
        PlayerPrefs.SetFloat("Muscles", 0.45f);
        PlayerPrefs.SetInt("DrLicence0", 2);
        PlayerPrefs.SetInt("DrLicence1", 3);
        play.City();
        Open(play, "Stats");
        // Muscles of 0.45 fills the bar to 0.45 and reads 45; Fat reads 70 with no pref set here.
        Assert.Equal(0.45f, play.Get<Image>(Phone + "/Stats/Muscles/Bar").fillAmount, 3);
        Assert.Equal("45", play.Text(Phone + "/Stats/Muscles/Value"));
        Assert.Equal("70", play.Text(Phone + "/Stats/Fat/Value"));

        play.Do(Back, "send " + Phone + "/Icons/Licences Press");
        Assert.True(play.Obj(Phone + "/Licences").activeInHierarchy);
        // Licence values of 2 and 3 both count as owned, while the third card, with no stored
        // value, stays hidden.
        Assert.True(play.Obj(Phone + "/Licences/Card/Front/Licence_0").activeSelf);
        Assert.True(play.Obj(Phone + "/Licences/Card/Front/Licence_1").activeSelf);
        Assert.False(play.Obj(Phone + "/Licences/Card/Front/Licence_2").activeSelf);
    }

    [Fact]
    public void A_new_sms_is_shown_once_as_new_then_read_and_a_deleted_one_stays_hidden()
    {
        using var play = new Play().Start().City();
        var sms = play.Obj(Phone + "/SMS/SMS_1");
        // Active_SMS(1) stores state 1 and lights New_sms on the minimap button.
        App_SMS.Active_SMS(1);
        Assert.Equal(1, PlayerPrefs.GetInt("sms_1"));
        Assert.True(play.Obj("Canvas/MiniMap/Button_show_map/New_sms").activeSelf);

        Open(play, "SMS");
        Assert.True(sms.activeSelf);
        Assert.True(play.Obj(Phone + "/SMS/SMS_1/New").activeSelf);
        Assert.False(play.Obj(Phone + "/SMS/SMS_0").activeSelf);
        // The first opening shows the message as new, moves its state to 2 and clears the minimap
        // mark; the next opening shows it without New.
        Assert.Equal(2, PlayerPrefs.GetInt("sms_1"));
        Assert.False(play.Obj("Canvas/MiniMap/Button_show_map/New_sms").activeSelf);

        play.Do(Back, "send " + Phone + "/Icons/SMS Press");
        Assert.True(sms.activeSelf);
        Assert.False(play.Obj(Phone + "/SMS/SMS_1/New").activeSelf);

        // State 3 hides the message on the next opening.
        play.Do("send " + Phone + "/SMS/SMS_1 Save_state 3", Back, "send " + Phone + "/Icons/SMS Press");
        Assert.Equal(3, PlayerPrefs.GetInt("sms_1"));
        Assert.False(sms.activeSelf);
    }

    [Fact]
    public void The_rating_sms_comes_on_the_3rd_map_opening_then_every_15th_until_rated()
    {
        using var play = new Play().Start();
        PlayerPrefs.SetInt("Story_mission", 5);
        play.City();
        // One opening is the map shown and closed again, with a 0.1 s wait after each.
        void Openings(int n) { for (int i = 0; i < n; i++) play.Do(Map, "wait 0.1", Map, "wait 0.1"); }
        Openings(2);
        Assert.Equal(0, PlayerPrefs.GetInt("sms_4"));
        Openings(1);
        Assert.Equal(1, PlayerPrefs.GetInt("sms_4"));

        // With the prompt back at state 2, 14 more openings leave it unchanged and the 15th sets
        // it to 1 again.
        PlayerPrefs.SetInt("sms_4", 2);
        Openings(14);
        Assert.Equal(2, PlayerPrefs.GetInt("sms_4"));
        Openings(1);
        Assert.Equal(1, PlayerPrefs.GetInt("sms_4"));

        PlayerPrefs.SetInt("sms_4", 2);
        // Once isRating is 1, 15 openings no longer bring the prompt back.
        PlayerPrefs.SetInt("isRating", 1);
        Openings(15);
        Assert.Equal(2, PlayerPrefs.GetInt("sms_4"));
    }

    [Fact]
    public void A_rating_is_stored_and_hides_the_prompt_and_four_stars_or_more_open_the_store()
    {
        using var play = new Play().Start().City();
        const string rating = Phone + "/SMS/SMS_4";
        const string store = "OpenURL market://details?id=com.examplestudio.game";
        App_SMS.Active_SMS(4);
        Open(play, "SMS");
        Assert.False(play.Obj(rating + "/ButtonOK").activeSelf);
        // Three stars and apply store isRating 1 and state 3 and hide the prompt, but do not log
        // the store link.
        play.Do("send " + rating + " Button_Stars 3", "send " + rating + " ButtonApply");
        Assert.Equal(1, PlayerPrefs.GetInt("isRating"));
        Assert.Equal(3, PlayerPrefs.GetInt("sms_4"));
        Assert.False(play.Obj(rating).activeSelf);
        Assert.DoesNotContain(store, play.Log.ToString());

        App_SMS.Active_SMS(4);
        play.Do(Back, "send " + Phone + "/Icons/SMS Press", "send " + rating + " Button_Stars 4");
        Assert.True(play.Obj(rating + "/ButtonOK").activeSelf);
        // Four stars fill the first four star images and leave the fifth empty, and apply then
        // opens the store link.
        Assert.Equal(new[] { 1f, 1f, 1f, 1f, 0f }, Enumerable.Range(0, 5).Select(i => play.Get<Image>(rating + "/Stars/Star_" + i).fillAmount));
        play.Do("send " + rating + " ButtonApply");
        Assert.Contains(store, play.Log.ToString());
        Assert.False(play.Obj(rating).activeSelf);
    }

    [Fact]
    public void A_call_rings_greets_times_the_call_and_opens_the_service_and_hanging_up_ends_it()
    {
        using var play = new Play().Start().City();
        Open(play, "Calls");
        var ring = play.Get<AudioSource>(Calls);
        // SendMessage_Int 1 on the Realtor entry starts the call: the Call view replaces the list
        // and a looping ring plays.
        play.Do("send " + Calls + "/Content/Realtor SendMessage_Int 1");
        Assert.True(play.Obj(Calls + "/Call").activeSelf);
        Assert.False(play.Obj(Calls + "/Content").activeSelf);
        Assert.Equal("Realtor", play.Text(Calls + "/Call/Name"));
        Assert.Equal("Phone_call", ring.clip.name);
        Assert.True(ring.isPlaying && ring.loop);

        // After about 2 s the ring gives way to the greeting clip and the timer appears; about 1.5
        // s later the Realtor service opens with the timer past 00:00.
        play.Do("wait 2.1");
        Assert.Equal("Hello_how_can_i_help_you", ring.clip.name);
        Assert.True(play.Obj(Calls + "/Call/Time").activeSelf);
        play.Do("wait 1.5");
        Assert.True(play.Obj(Calls + "/Call/Realtor").activeSelf);
        Assert.StartsWith("00:0", play.Text(Calls + "/Call/Time"));
        Assert.NotEqual("00:00", play.Text(Calls + "/Call/Time"));

        // Button_end returns to the list and stops the audio.
        play.Do("send " + Calls + "/Call/Button_end Press");
        Assert.True(play.Obj(Calls + "/Content").activeSelf);
        Assert.False(play.Obj(Calls + "/Call").activeSelf);
        Assert.False(ring.isPlaying);
    }

    [Fact]
    public void Hanging_up_during_the_ring_stops_it_and_the_service_never_opens()
    {
        using var play = new Play().Start().City();
        Open(play, "Calls");
        var ring = play.Get<AudioSource>(Calls);
        play.Do("send " + Calls + "/Content/Realtor SendMessage_Int 1", "wait 0.2", "send " + Calls + "/Call/Button_end Press");
        Assert.False(ring.isPlaying);
        // Three seconds after hanging up, the clip is still the ring and the service never opened,
        // so the delayed greeting was cancelled along with the ring.
        play.Do("wait 3");
        Assert.Equal("Phone_call", ring.clip.name);
        Assert.False(play.Obj(Calls + "/Call/Realtor").activeSelf);
    }

    [Fact]
    public void A_service_for_the_car_is_refused_on_foot_with_the_advice_and_taken_in_the_car()
    {
        using var play = new Play().Start();
        PlayerPrefs.SetInt("buy_car_0", 1);
        PlayerPrefs.SetInt("buy_car", 1);
        play.City();
        Open(play, "Calls");
        // On foot the Gas_station call is refused: no Call view opens, and the advice text shows
        // with a crossFadeAlpha of 0.
        play.Do("send " + Calls + "/Content/Gas_station SendMessage_Int 0");
        Assert.False(play.Obj(Calls + "/Call").activeSelf);
        var advice = play.Get<Text>(Phone + "/Advise");
        Assert.Equal("Get in your car to call this service", advice.text);
        Assert.Equal(0f, advice.crossFadeAlpha);

        // Inside Hatchback(Clone) the same call goes through under the name Gas station.
        play.Do("send \"Main Camera\" GetInVehicle @Hatchback(Clone)", "send " + Calls + "/Content/Gas_station SendMessage_Int 0");
        Assert.True(play.Obj(Calls + "/Call").activeSelf);
        Assert.Equal("Gas station", play.Text(Calls + "/Call/Name"));
    }
}
