// Runs the game through the host, as the start command does, with its own prefs file.
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
    public readonly StringWriter Log = new StringWriter();
    public readonly string Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
    public readonly AdServer Ads = new AdServer().Start();
    GameHost host;

    public Play Start()
    {
        host?.Stop();
        host = new GameHost(Prefs, Log, Ads.Address);
        host.Start();
        return this;
    }

    public Play Do(params string[] commands)
    {
        foreach (var c in commands) host.Execute(c);
        return this;
    }

    /// <summary>
    /// Play in the menu: the city is loaded. Unless a test stored the story's progress, the story
    /// is over, so no story mission takes the city over.
    /// </summary>
    public Play City()
    {
        if (!PlayerPrefs.HasKey("Story_mission")) PlayerPrefs.SetInt("Story_mission", Scenes.StoryMissions.Length);
        return Do("send \"Main Camera\" Button_enter -1", "wait 0.1");
    }

    public T Cam<T>() { return Camera.main.GetComponent<T>(); }

    public GameObject Obj(string path)
    {
        var go = GameHost.Find(path);
        Assert.True(go != null, "no object " + path);
        return go;
    }

    public T Get<T>(string path) { return Obj(path).GetComponent<T>(); }

    public string Text(string path) { return Get<UnityEngine.UI.Text>(path).text; }

    public void Dispose()
    {
        host?.Stop();
        Ads.Stop();
        File.Delete(Prefs);
    }
}
