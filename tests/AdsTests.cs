// The cross-promotion banner, against the ad server stand-in.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsTests
{
    /// <summary>
    /// Path of the banner panel; the tests read its activeSelf to see whether a banner is up.
    /// </summary>
    const string Panel = "Canvas/Banner/PanelBaner";

    [Fact]
    public void First_start_stores_ad_number_1_and_asks_the_server_nothing()
    {
        using var play = new Play().Start();
        play.Do("wait 0.5");
        // With nothing stored yet, the first start saves 1 as the ad number without sending the
        // server any request.
        Assert.Equal(1, PlayerPrefs.GetInt("numberAds"));
        Assert.Equal(0, play.Ads.Requests);
        Assert.Equal(0, play.Ads.Clicks);
    }

    [Fact]
    public void A_new_server_ad_shows_the_banner_once_and_a_click_opens_its_link()
    {
        using var play = new Play().Start();
        // On the second start the server's number 7 differs from the stored 1, so the banner comes
        // up with the server's picture.
        play.Ads.Number = 7;
        play.Ads.Link = "com.example.other";
        play.Start().Do("wait 0.5");
        Assert.True(play.Obj(Panel).activeSelf);
        Assert.NotNull(play.Get<Image>(Panel + "/Image_baner").sprite);

        play.Do("send Canvas/Banner ButtonAds", "wait 0.1");
        Assert.Contains("OpenURL market://details?id=com.example.other", play.Log.ToString());
        // The click stores 7. That is why the third start below, getting the same number from the
        // server, keeps the banner down.
        Assert.Equal(7, PlayerPrefs.GetInt("numberAds"));
        Assert.Equal(1, play.Ads.Clicks);
        Assert.False(play.Obj(Panel).activeSelf);

        play.Start().Do("wait 0.5");
        Assert.False(play.Obj(Panel).activeSelf);
    }

    [Fact]
    public void Closing_the_banner_skips_the_server_for_the_next_starts()
    {
        using var play = new Play().Start();
        play.Ads.Number = 7;
        play.Start().Do("wait 0.5", "send Canvas/Banner ButtonClose");
        // Closing stores 5 in tempClose, and the next start takes one off (5 to 4). While it
        // counts, starts send no server request, so Requests keeps its earlier value.
        Assert.Equal(5, PlayerPrefs.GetInt("tempClose"));
        Assert.False(play.Obj(Panel).activeSelf);
        int asked = play.Ads.Requests;

        play.Start().Do("wait 0.5");
        Assert.Equal(4, PlayerPrefs.GetInt("tempClose"));
        Assert.Equal(asked, play.Ads.Requests);
    }

    [Fact]
    public void An_unreachable_server_logs_an_error_and_shows_no_banner()
    {
        using var play = new Play().Start();
        // With the server stopped the request fails. The test wants the failure logged under the
        // prefix below, no banner, and nothing in Engine.Errors.
        play.Ads.Stop();
        play.Start().Do("wait 0.5");
        Assert.Contains("Ошибка: ", play.Log.ToString());
        Assert.False(play.Obj(Panel).activeSelf);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void Play_shows_an_interstitial_and_the_watched_video_pays_250()
    {
        using var play = new Play().Start();
        // Entering the city after 1.1 s on the menu brings an interstitial.
        play.Do("wait 1.1").City();
        Assert.Contains("Ads: interstitial shown", play.Log.ToString());

        // The take-money button appears 60 s into play: it is still hidden at 59.5 s and shown at
        // 60 s.
        play.Do("wait 59.5");
        Assert.False(play.Obj("Canvas/HUD/ButtonTakeMoney").activeSelf);
        play.Do("wait 0.5");
        Assert.True(play.Obj("Canvas/HUD/ButtonTakeMoney").activeSelf);
        play.Do("send \"Main Camera\" ShowAdsTakeMoney");
        // 450 is the 200 a new player holds plus the 250 the video pays.
        Assert.Equal(450, PlayerPrefs.GetInt("player_money"));
        Assert.False(play.Obj("Canvas/HUD/ButtonTakeMoney").activeSelf);
        // After a watched video the button stays away for 170 s and is back within 181 s.
        play.Do("wait 170");
        Assert.False(play.Obj("Canvas/HUD/ButtonTakeMoney").activeSelf);
        play.Do("wait 11");
        Assert.True(play.Obj("Canvas/HUD/ButtonTakeMoney").activeSelf);
    }

    [Fact]
    public void The_fifth_big_map_opening_requests_an_interstitial_and_the_sixth_shows_it()
    {
        using var play = new Play().Start().City();
        play.Do("wait 1.1");
        // Each pair of sends opens and then closes the big map. There are four pairs here, and the
        // fifth comes below.
        for (int i = 0; i < 4; i++) play.Do("send \"Main Camera\" Button_ShowBigMap", "send \"Main Camera\" Button_ShowBigMap");
        int requested = Count(play, "interstitial requested");
        play.Do("send \"Main Camera\" Button_ShowBigMap", "send \"Main Camera\" Button_ShowBigMap");
        Assert.Equal(requested + 1, Count(play, "interstitial requested"));
        // load_number_click counts openings: it is 5 after the fifth, and the sixth opening, which
        // shows the interstitial, sets it back to 0.
        Assert.Equal(5, PlayerPrefs.GetInt("load_number_click"));
        int shown = Count(play, "interstitial shown");
        play.Do("send \"Main Camera\" Button_ShowBigMap");
        Assert.Equal(shown + 1, Count(play, "interstitial shown"));
        Assert.Equal(0, PlayerPrefs.GetInt("load_number_click"));
    }

    /// <summary>
    /// Counts log lines that contain the text, so a line holding it twice counts once. This is why
    /// the tests compare counts before and after instead of checking totals.
    /// </summary>
    static int Count(Play play, string line)
    {
        return play.Log.ToString().Split('\n').Count(l => l.Contains(line));
    }
}
