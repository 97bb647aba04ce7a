// J5: the cross-promotion banner, against the ad server stand-in.
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsTests
{
    const string Panel = "Canvas/Banner/PanelBaner";

    [Fact]
    public void J5_first_start_stores_ad_number_1_and_asks_the_server_nothing()
    {
        using var play = new Play().Start();
        play.Do("wait 0.5");
        Assert.Equal(1, PlayerPrefs.GetInt("numberAds"));
        Assert.Equal(0, play.Ads.Requests);
        Assert.Equal(0, play.Ads.Clicks);
    }

    [Fact]
    public void J5_a_new_server_ad_shows_the_banner_once_and_a_click_opens_its_link()
    {
        using var play = new Play().Start();
        play.Ads.Number = 7;
        play.Ads.Link = "com.example.other";
        play.Start().Do("wait 0.5");
        Assert.True(play.Obj(Panel).activeSelf);
        Assert.NotNull(play.Get<Image>(Panel + "/Image_baner").sprite);

        play.Do("send Canvas/Banner ButtonAds", "wait 0.1");
        Assert.Contains("OpenURL market://details?id=com.example.other", play.Log.ToString());
        Assert.Equal(7, PlayerPrefs.GetInt("numberAds"));
        Assert.Equal(1, play.Ads.Clicks);
        Assert.False(play.Obj(Panel).activeSelf);

        play.Start().Do("wait 0.5");
        Assert.False(play.Obj(Panel).activeSelf);
    }

    [Fact]
    public void J5_closing_the_banner_skips_the_server_for_the_next_starts()
    {
        using var play = new Play().Start();
        play.Ads.Number = 7;
        play.Start().Do("wait 0.5", "send Canvas/Banner ButtonClose");
        Assert.Equal(5, PlayerPrefs.GetInt("tempClose"));
        Assert.False(play.Obj(Panel).activeSelf);
        int asked = play.Ads.Requests;

        play.Start().Do("wait 0.5");
        Assert.Equal(4, PlayerPrefs.GetInt("tempClose"));
        Assert.Equal(asked, play.Ads.Requests);
    }

    [Fact]
    public void J5_an_unreachable_server_logs_an_error_and_shows_no_banner()
    {
        using var play = new Play().Start();
        play.Ads.Stop();
        play.Start().Do("wait 0.5");
        Assert.Contains("Ошибка: ", play.Log.ToString());
        Assert.False(play.Obj(Panel).activeSelf);
        Assert.Empty(Engine.Errors);
    }
}
