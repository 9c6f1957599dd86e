using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestHost;

public class StartMenuTests
{
    static void Press(string name) { TestHost.Tap(name); TestHost.Wait(0.4f); }

    static JsonData SaveFile()
    {
        // The key is read from the private field so the test decrypts exactly as the game does.
        string key = (string)typeof(GlobalManager).GetField("KEY_SAVE_CRYPT", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        return JsonMapper.ToObject(Common.DataProtection.Decrypt(File.ReadAllText(Application.dataPath + "/Data/save.data"), key));
    }

    [Fact]
    public void StartUpChainReachesMenu()
    {
        TestHost.Start("logo");
        TestHost.Wait(2.5f);
        TestHost.Tap("logo");
        TestHost.Wait(1.1f);
        Assert.Equal("cutscene", ActiveScene);
        // Checked with no wait: the skip must switch scenes within the click.
        Obj("skip").GetComponent<Button>().onClick.Invoke();
        Assert.Equal("loading_noise", ActiveScene);
        TestHost.Wait(0.2f);
        Assert.Equal("screensaver", ActiveScene);
        Assert.False(Shown("panel_error"));
        TestHost.Tap("play");
        TestHost.Wait(0.2f);
        Assert.Equal("menu", ActiveScene);
    }

    [Fact]
    public void OfflineStartScreenShowsError()
    {
        TestHost.Start("logo");
        // Set before the scene loads so the start screen sees no connection.
        Application.internetReachability = NetworkReachability.NotReachable;
        SceneManager.LoadScene("screensaver");
        TestHost.Wait(0.5f);
        Assert.True(Shown("panel_error"));
        Assert.Equal(Obj("scripts").GetComponent<GameXmlParser>().GetRowText("str_menu_error_connect"), Label("panel_error_text"));
        // Rules out an empty row making the equality above pass trivially.
        Assert.NotEqual("", Label("panel_error_text"));
    }

    [Fact]
    public void SaveWrittenThenReadBack()
    {
        TestHost.Start("logo");
        JsonData save = SaveFile();
        Assert.Equal(25, (int)save["tablets"]);
        Assert.Equal("tutorial_1", (string)save["currentLevel"]);
        Assert.Equal(1, (int)save["music"]);
        save["tablets"] = 77;
        string key = (string)typeof(GlobalManager).GetField("KEY_SAVE_CRYPT", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        File.WriteAllText(Application.dataPath + "/Data/save.data", Common.DataProtection.Encrypt(save.ToJson(), key));
        // keepData keeps the edited file through the restart.
        TestHost.Start("menu", keepData: true);
        Assert.Equal(77, GlobalManager.GetPlayerTablets());
        Assert.Equal("000077", Label("text_tablet"));
    }

    [Fact]
    public void StringsApplied()
    {
        TestHost.Start("menu");
        GameXmlParser strings = Obj("scripts").GetComponent<GameXmlParser>();
        Assert.NotEqual("", strings.GetRowText("str_game_name"));
        Assert.Equal(strings.GetRowText("str_game_name"), Label("title"));
        int headings = 0;
        // Rows with brackets are headings: shown without brackets, upper-cased and in the heading
        // colour.
        for (int i = 0; i < 49; i++)
        {
            string row = strings.GetRowText("str_credits_name_" + i);
            if (!row.Contains("[")) continue;
            Text text = Obj("panel_credits_name_" + i).GetComponent<Text>();
            Assert.Equal(row.Replace("[", "").Replace("]", "").ToUpper(), text.text);
            Assert.Equal(new Color(0.96f, 0.8745f, 0f), text.color);
            headings++;
        }
        // Guards against the loop passing by finding no heading.
        Assert.True(headings > 0);
        Press("Shop");
        Press("button_buy_tile_3");
        Assert.True(Shown("panel_buy_skin"));
        Assert.Equal(strings.GetRowText("str_menu_buy_skin_window").Replace("<param1>", "35"), Label("panel_buy_skin_text"));
        // Fails if the placeholder was left unreplaced.
        Assert.Contains("35", Label("panel_buy_skin_text"));
    }

    [Fact]
    public void PlayOnNewSaveLoadsTutorial1()
    {
        TestHost.Start("menu");
        Press("Play");
        // The button is disabled right after the press, so a second press cannot start a second
        // load.
        Assert.False(Obj("Play").GetComponent<Button>().interactable);
        TestHost.Wait(2.5f);
        Assert.Equal("tutorial_1", ActiveScene);
    }

    [Fact]
    public void PackPurchaseUnpaidThenPaid()
    {
        TestHost.Start("menu");
        TestHost.Wait(0.5f);
        Press("Shop");
        Press("BuySmallPack");
        TestHost.Wait(0.4f);
        Assert.True(Shown("panel_error"));
        Assert.False(Shown("panel_wait"));
        // An unpaid purchase leaves the 25 tablets untouched; the paid one brings them to 50.
        Assert.Equal(25, GlobalManager.GetPlayerTablets());
        Press("ErrorBack");
        StandInStore.PayNextPurchase = true;
        Press("BuySmallPack");
        TestHost.Wait(0.4f);
        Assert.False(Shown("panel_wait"));
        Assert.False(Shown("panel_error"));
        Assert.Equal(50, GlobalManager.GetPlayerTablets());
        Assert.Equal("000050", Label("panel_shop_tablet"));
    }

    [Fact]
    public void BuySkinAndNotEnoughTablets()
    {
        TestHost.Start("menu");
        Press("Shop");
        Press("button_buy_tile_1");
        Press("Yes");
        // Skin 1 takes 25 down to 10, which is less than the 35 skin 3 costs.
        Assert.Equal(10, GlobalManager.GetPlayerTablets());
        Assert.True(GlobalManager.IsSelectedTileSkin(1));
        Assert.True(Obj("button_buy_tile_1").transform.GetChild(2).gameObject.activeSelf);
        Press("button_buy_tile_3");
        Press("Yes");
        Assert.True(Shown("panel_notablets"));
        Assert.Equal(10, GlobalManager.GetPlayerTablets());
        Assert.False(GlobalManager.IsEnableTileSkin(3));
    }

    [Fact]
    public void OptionTogglesSavedAndApplied()
    {
        TestHost.Start("menu");
        Press("Options");
        Press("Music");
        Press("Sound");
        Press("Tv");
        JsonData save = SaveFile();
        Assert.Equal(0, (int)save["music"]);
        Assert.Equal(0, (int)save["sound"]);
        Assert.Equal(0, (int)save["tv"]);
        Assert.Equal(0f, Obj("menu_mus").GetComponent<AudioSource>().volume);
        Assert.NotEqual(Color.white, Obj("Tv").GetComponent<Image>().color);
        AudioSource touch = Obj("aud_touch_button").GetComponent<AudioSource>();
        // With sound off, pressing Music must not start the touch sound.
        touch.Stop();
        Press("Music");
        Assert.False(touch.isPlaying);
        Assert.Equal(1f, Obj("menu_mus").GetComponent<AudioSource>().volume);
        Assert.Equal(Color.white, Obj("Music").GetComponent<Image>().color);
        Press("Support");
        Assert.Contains("http://studio.example/game-support/", Application.OpenedUrls);
        Host.PressKey(KeyCode.Escape);
        TestHost.Wait(0.4f);
        Assert.False(Shown("panel_options"));
    }

    [Fact]
    public void PlayGamesSignInAtFirstMenu()
    {
        // The flag is static and survives earlier tests, so it is reset to make the menu try
        // signing in.
        typeof(MenuUIManager).GetField("tryConnectToGooglePlayGames", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        TestHost.Start("menu");
        TestHost.Wait(0.5f);
        Assert.True(Social.localUser.authenticated);
        Assert.False(Shown("panel_wait"));
        Assert.False(Shown("panel_error"));
    }

    [Fact]
    public void NotificationsScheduledAfterFiveDays()
    {
        LocalNotification.Sent.Clear();
        TestHost.Start("menu");
        Assert.Equal(5, LocalNotification.Sent.Count);
        // Messages must be resolved text, neither empty nor raw "str_" keys.
        Assert.All(LocalNotification.Sent, n => Assert.False(n.message == "" || n.message.StartsWith("str_")));
        Assert.False(GlobalManager.TimeNotificationIsOver());
    }

    [Fact]
    public void FaceCamStartsOncePermissionArrives()
    {
        TestHost.Start("logo");
        // Any running session is stopped first, so the assert shows the request started one.
        Everyplay.FaceCamStopSession();
        Obj("services").GetComponent<EveryplayController>().EveryplayFaceCamRequest(true);
        TestHost.Wait(0.1f);
        Assert.True(Everyplay.FaceCamIsSessionRunning());
    }
}
