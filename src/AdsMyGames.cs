/*
 * Shows a banner for another game when the server reports a new ad, and otherwise stays hidden.
 * The first launch only stores ad number 1. Later launches either count down a cooldown stored in
 * PlayerPrefs or run a chain of coroutines: a connectivity check, then a query for the current ad
 * number, then, if that differs from the stored one, a store link and then the banner image, after
 * which the panel opens. The chain leaves numberLine, numberAdsServer and urlGames set, and the
 * two button handlers read them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdsMyGames : MonoBehaviour {
    public GameObject PanelBaner;
    private Texture2D textureAds;
    public Image imageBanerAds;
    /// <summary>
    /// Number of later launches that skip the server check; it is persisted under "tempClose".
    /// </summary>
    int tempClose;
    int numberAdsServer;
    /// <summary>
    /// Language line, 1 for a Russian system language and 0 otherwise; it is sent with requests and
    /// picks the banner file.
    /// </summary>
    int numberLine;
    public string comGame;
    public string serverAds = "http://ads.example/myAds/";
    /// <summary>
    /// Launches to skip after closing: with 5, ButtonClose stores 5, the next five launches count
    /// it down to 0, and the sixth runs the check.
    /// </summary>
    public int closeAds = 5;
    /// <summary>
    /// Stays empty until the server returns a link; ButtonAds does nothing while it is empty.
    /// </summary>
    string urlGames = string.Empty;
	void Start () {
		// GetInt returns 0 for a missing key, so this detects the first launch, which makes no
		// request at all.
		if (PlayerPrefs.GetInt("firstStartGame") == 0)
        {
            // Первый вход в игру - открываем баннер.
            PlayerPrefs.SetInt("numberAds", 1);
            PlayerPrefs.SetInt("firstStartGame", 1);
        }
        else
        {
            tempClose = PlayerPrefs.GetInt("tempClose");
            if (tempClose <= 0)
            {
                if (Application.systemLanguage.ToString() == "Russian")
                    numberLine = 1;
                else
                    numberLine = 0;
                StartCoroutine(GetOnline());
            }
            else
            {
                tempClose--;
                PlayerPrefs.SetInt("tempClose",tempClose);
            }
        }
        // Runs on every launch, whichever branch was taken above.
        LongClass.CreateInstance();

    }
    IEnumerator GetOnline()
    { // Проверяем есть ли соединение с интернетом.
        WWWForm _form = new WWWForm();
        _form.AddField("command", "internetConnect");
        WWW internetConnect = new WWW(serverAds + "sendClickAds.php", _form);
        yield return internetConnect;
        if (internetConnect.error != null)
        {
            Debug.Log("Ошибка: " + internetConnect.error);
            yield break;
        }
        // Only the exact reply "online" continues the chain; any other text ends it silently.
        if (internetConnect.text == "online")
        {
            StartCoroutine(GetLinkOnGame());
        }
        yield break;
    }

    IEnumerator GetLinkOnGame()
    {
        WWWForm _form = new WWWForm();
        _form.AddField("command","checkNewAds");
        _form.AddField("numberLine", numberLine.ToString());
        WWW newAds = new WWW(serverAds + "sendClickAds.php", _form);
        yield return newAds;
        if (newAds.error != null)
        {
            Debug.Log("Ошибка: " + newAds.error);
            yield break;
        }
        
        numberAdsServer = int.Parse( newAds.text);
        int _numberAds = PlayerPrefs.GetInt("numberAds");
        // The stored number changes only in ButtonAds, so an ad that was closed rather than
        // clicked is offered again after the cooldown.
        if (_numberAds != numberAdsServer)
        {
            // Посылаем запрос на получение ссылки игры.
            _form = new WWWForm();
            _form.AddField("command", "checkLinkGame");
            _form.AddField("numberLine", numberLine.ToString());
            newAds = new WWW(serverAds + "sendClickAds.php", _form);
            yield return newAds;
            if (newAds.error != null)
            {
                Debug.Log("Ошибка: " + newAds.error);
                yield break;
            }
            // The reply is used as the store package id.
            urlGames = newAds.text;
            // Запрашиваем картинку второго баннера.
            if (urlGames != string.Empty)
            {
                StartCoroutine(GetBanerAds());
            }
            yield break;
        }
    }

    IEnumerator GetBanerAds()
    {
        // For numberLine 1 this requests "AdsBaner_1.png".
        WWW imageBaner = new WWW(serverAds + "AdsBaner_" + numberLine + ".png");
        yield return imageBaner;
        if (imageBaner.error != null)
        {
            Debug.Log("Ошибка: " + imageBaner.error);
        }
        else
        {
            // Принимаем картинку и открываем панель.
            textureAds = imageBaner.texture;
            // The sprite spans the whole texture, with its pivot at the centre and 100 pixels per
            // unit.
            imageBanerAds.sprite = Sprite.Create(textureAds, new Rect(0, 0, textureAds.width, textureAds.height), new Vector2(0.5f, 0.5f), 100);
            PanelBaner.SetActive(true);
        }

        yield break;
    }

    IEnumerator SendLinkClick()
    {
        WWWForm _form = new WWWForm();
        _form.AddField("command", "clickAds");
        _form.AddField("fromGame", comGame);
        _form.AddField("numberAdsServer", numberAdsServer);
        _form.AddField("numberLine", numberLine);
        WWW statistic = new WWW(serverAds + "sendClickAds.php",_form);
        yield return statistic;
    }
	public void ButtonAds()
    {
        if (urlGames == string.Empty)
            return;
        Application.OpenURL("market://details?id="+ urlGames);
        // Storing the server's number makes the next check match, so this ad is not shown again.
        PlayerPrefs.SetInt("numberAds", numberAdsServer);
        // Посылаем на сервер статистику о клике по баннеру.
        StartCoroutine(SendLinkClick());
        PanelBaner.SetActive(false);
    }
    public void ButtonClose()
    {
        PanelBaner.SetActive(false);
        tempClose = closeAds;
        PlayerPrefs.SetInt("tempClose", tempClose);
    }

}
