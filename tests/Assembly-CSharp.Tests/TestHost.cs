extern alias host;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh process would: a fresh engine, no handlers left on the scripts'
/// static events, signed out of Facebook and VK, a new data folder (a temp copy of the player's
/// StreamingAssets and an empty Data/), with logo's persistent save and services objects.
/// </summary>
public static class TestHost
{
    static bool registered;

    public static void Start(string scene, bool keepData = false)
    {
        Host.Reset();
        foreach (FieldInfo f in typeof(GameManager).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)))
            if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsLiteral) f.SetValue(null, null);
        Facebook.Unity.FB.LogOut();
        com.telrevik.vk.VKontakte.logout();
        if (!keepData)
        {
            string data = Path.Combine(Path.GetTempPath(), "granny-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(data + "/Data");
            Directory.CreateDirectory(data + "/StreamingAssets");
            foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "StreamingAssets")))
            {
                File.Copy(file, Path.Combine(data, "StreamingAssets", Path.GetFileName(file)));
            }
            Application.dataPath = data;
        }
        if (!registered)
        {
            host::Player.Scenes.RegisterAll();
            registered = true;
        }
        SceneManager.LoadScene("logo");
        Host.Frame();
        if (scene != "logo")
        {
            SceneManager.LoadScene(scene);
            Host.Frame();
        }
    }

    public static void Tap(string name) { Assert.True(host::Player.Program.Tap(name), "no object " + name); Host.Frame(); }

    public static void Wait(float seconds) => Host.Wait(seconds);

    public static string Screen() => host::Player.Program.Screen();

    public static GameObject Obj(string name) => GameObject.Find(name);
    public static string Label(string name) => Obj(name).GetComponent<UnityEngine.UI.Text>().text;
    public static bool Shown(string panel) => Obj(panel).GetComponent<CanvasGroup>().alpha > 0f;
    public static string ActiveScene => SceneManager.GetActiveScene().name;
}
