using System.Linq;
using System.Reflection;
using com.telrevik.vk;
using Facebook.Unity;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestHost;

public class ReplayVkTests
{
    /// <summary>
    /// Strings here come from the "UI" object, not "scripts".
    /// </summary>
    static string Row(string key) => Obj("UI").GetComponent<GameXmlParser>().GetRowText(key);
    static void Press(string name) { TestHost.Tap(name); TestHost.Wait(0.5f); }

    // A fresh app: no handlers left on the scripts' static events by earlier tests' objects, nobody signed in.

    static void Replay(int runCats = 0, int bestCats = 0)
    {
        TestHost.Start("logo");
        // Sets the run's cat count directly through the private static field instead of playing a
        // run.
        typeof(GameManager).GetField("cats", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, runCats);
        GlobalManager.ChangePlayerCats(bestCats);
        SceneManager.LoadScene("replay");
        Host.Frame();
    }

    static VkontakteUIManager Vk()
    {
        TestHost.Start("menu");
        TestHost.Wait(0.5f);
        Press("VkWindow");
        Assert.True(SceneManager.GetSceneByName("vk").isLoaded);
        return Obj("UI_vk").GetComponent<VkontakteUIManager>();
    }

    [Fact]
    public void ReplayShowsCounters()
    {
        Replay(7, 12);
        // A fresh save holds 25 tablets.
        Assert.Equal("000025", Label("text_tablet"));
        Assert.Equal("000007", Label("text_cats_run"));
        Assert.Equal("000012", Label("text_cats_best"));
        Assert.Equal(Row("str_menu_ads_title_1").Replace("<param1>", "5"), Label("text_bonus"));
        Assert.NotNull(Obj("Ads"));
    }

    [Fact]
    public void ReplayHomeAndEscape()
    {
        Replay();
        Press("Replay");
        TestHost.Wait(0.5f);
        Assert.Equal("test", ActiveScene);
        Replay();
        Press("Home");
        TestHost.Wait(0.5f);
        Assert.Equal("menu", ActiveScene);
        Replay();
        Host.PressKey(KeyCode.Escape);
        TestHost.Wait(0.5f);
        Assert.Equal("menu", ActiveScene);
    }

    [Fact]
    public void TopReportsScoreAndOpensLeaderboard()
    {
        Replay(0, 12);
        GoogleGamesHandler.AuthenticateGoogleServices();
        Press("Top");
        // The score reported is the best count, 12, not the run's 0.
        Assert.Equal(12, PlayGamesPlatform.Scores["YOUR_LEADERBOARD_CATS_ID"]);
        Assert.False(Shown("panel_wait"));
        Assert.False(Shown("panel_error"));
    }

    [Fact]
    public void RateOpensStorePage()
    {
        Replay();
        Press("Rate");
        Assert.Contains("play.google.com", Application.OpenedUrls.Last());
    }

    [Fact]
    public void AdsGiveTabletsFiveTimesThenCooldown()
    {
        Replay();
        for (int i = 1; i <= 5; i++)
        {
            // Reloads the scene each round because the Ads button is gone after a view.
            if (i > 1) { SceneManager.LoadScene("replay"); Host.Frame(); }
            Press("Ads");
            Assert.True(Shown("panel_wait"));
            TestHost.Wait(3.5f);
            // Each view adds 5: 30, 35, … 50 after the fifth.
            Assert.Equal(25 + 5 * i, GlobalManager.GetPlayerTablets());
            Assert.Equal(Common.Methods.GetText(25 + 5 * i), Label("text_tablet"));
            Assert.True(Shown("panel_success"));
            Assert.Null(Obj("Ads"));
        }
        Assert.Equal(5, GlobalManager.GetAdsForTablet());
        Assert.True(GlobalManager.IsCoolingDown());
        SceneManager.LoadScene("replay");
        TestHost.Wait(0.1f);
        Assert.Null(Obj("Ads"));
        Assert.Equal(Row("str_menu_ads_title_3"), Label("text_bonus"));
        // The cooldown timer must read between 9:50 and 9:59 right after the fifth view.
        Assert.Matches(@"^9:5\d$", Label("text_time"));
    }

    [Fact]
    public void ShareViaFacebook()
    {
        Replay(0, 9);
        int shares = FB.Shares.Count;
        Press("Share");
        Assert.True(Shown("panel_login"));
        Press("Facebook");
        Assert.True(FB.IsLoggedIn);
        Assert.False(Shown("panel_wait"));
        Press("Share");
        Assert.True(Shown("panel_share"));
        Assert.True(Obj("ShareFacebook").activeSelf);
        // Only the network signed in to gets a share button.
        Assert.Null(Obj("ShareVkontakte"));
        Press("ShareFacebook");
        Assert.Equal(shares + 1, FB.Shares.Count);
        // The title carries the best cat count.
        Assert.Contains("9", FB.Shares.Last().title);
        Assert.False(Shown("panel_wait"));
        Assert.False(Shown("panel_error"));
    }

    [Fact]
    public void ShareViaVk()
    {
        Replay(0, 9);
        int shares = VKontakte.Shares.Count;
        Press("Share");
        Press("Vkontakte");
        Assert.True(VKontakte.isLoggedIn());
        Press("Share");
        Assert.True(Shown("panel_share"));
        Assert.Null(Obj("ShareFacebook"));
        Press("ShareVkontakte");
        Assert.Equal(shares + 1, VKontakte.Shares.Count);
        Assert.Equal(Row("str_game_name"), VKontakte.Shares.Last()["gameName"]);
        Assert.Contains("9", (string)VKontakte.Shares.Last()["message"]);
        Assert.True(Shown("panel_success"));
    }

    [Fact]
    public void VkWindowLoginThenLogout()
    {
        VkontakteUIManager vk = Vk();
        Assert.True(vk.login.activeSelf);
        Assert.False(vk.current.activeSelf);
        Press("vk_vkontakte");
        TestHost.Wait(0.5f);
        Assert.True(VKontakte.isLoggedIn());
        Assert.False(vk.login.activeSelf);
        Assert.True(vk.current.activeSelf && vk.buttonInvite.activeSelf);
        Assert.Equal("Anna Stand-in", vk.txtUser.text);
        Assert.NotNull(vk.imgUser.texture);
        Press("vk_logout");
        TestHost.Wait(0.5f);
        Assert.False(VKontakte.isLoggedIn());
        Assert.True(vk.login.activeSelf);
        Assert.False(vk.buttonLogout.activeSelf);
        Press("vk_back");
        TestHost.Wait(0.2f);
        Assert.False(SceneManager.GetSceneByName("vk").isLoaded);
        Assert.Equal("menu", ActiveScene);
    }

    [Fact]
    public void VkWindowChangeLogin()
    {
        VkontakteUIManager vk = Vk();
        Press("vk_community");
        Assert.True(Shown("vk_panel_change_login") && vk.buttonChangeVkontakte.activeSelf);
        Press("vk_change_vkontakte");
        Assert.True(VKontakte.isLoggedIn() && vk.current.activeSelf);
        Press("vk_change");
        Assert.True(Shown("vk_panel_change_login"));
        Assert.True(vk.buttonChangeFacebook.activeSelf);
        Assert.False(vk.buttonChangeVkontakte.activeSelf);
        Press("vk_change_facebook");
        Assert.False(VKontakte.isLoggedIn());
        Assert.True(FB.IsLoggedIn);
        Assert.False(vk.current.activeSelf || vk.buttonInvite.activeSelf);
        Assert.True(vk.buttonLogout.activeSelf);
    }

    [Fact]
    public void VkWindowJoinsGroup()
    {
        Vk();
        Press("vk_vkontakte");
        Press("vk_community");
        Assert.Equal("117890607", VKontakte.GroupJoins.Last());
        Assert.True(Shown("vk_panel_success"));
        Assert.Equal(Obj("UI_vk").GetComponent<GameXmlParser>().GetRowText("str_menu_vkcommunity_game_good"), Label("vk_panel_success_text"));
    }

    [Fact]
    public void VkWindowInviteListAndInvite()
    {
        VkontakteUIManager vk = Vk();
        Press("vk_vkontakte");
        Press("vk_invite");
        TestHost.Wait(0.5f);
        Assert.True(Shown("vk_panel_invite"));
        Assert.Equal(3, vk.inviteList.childCount);
        // Invite buttons are numbered from 1.
        GameObject first = Obj("UI_panel_vk_invite_content_button_invite_1");
        Assert.Equal("Boris Friend", first.GetComponentInChildren<Text>().text);
        Assert.NotNull(first.GetComponentInChildren<RawImage>().texture);
        Press("UI_panel_vk_invite_content_button_invite_1");
        Assert.Equal("1002", VKontakte.Invites.Last());
        Assert.False(first.activeSelf);
    }

    [Fact]
    public void InviteListOfAnotherVkAccountReplacesTheFirstOnesFriends()
    {
        VkontakteUIManager vk = Vk();
        Press("vk_vkontakte");
        Press("vk_invite");
        Assert.Equal(3, vk.inviteList.childCount);
        Press("vk_back");
        Press("vk_logout");
        TestHost.Wait(0.5f);
        // Swaps the account data that sign-in returns, through its private static field.
        FieldInfo account = typeof(VKontakte).Assembly.GetType("StandInAccount").GetField("data", BindingFlags.NonPublic | BindingFlags.Static);
        account.SetValue(null, LitJson.JsonMapper.ToObject(@"{ ""id"": 2001, ""first_name"": ""Dina"", ""last_name"": ""Other"", ""picture"": ""account.png"",
            ""friends"": [ { ""id"": 1003, ""first_name"": ""Vera"", ""last_name"": ""Friend"" }, { ""id"": 2002, ""first_name"": ""Egor"", ""last_name"": ""Friend"" } ] }"));
        try
        {
            Press("vk_vkontakte");
            Press("vk_invite");
            GameObject first = Obj("UI_panel_vk_invite_content_button_invite_1");
            Assert.Equal("Vera Friend", first.GetComponentInChildren<Text>().text);
            // This account has two friends, so the third button left from the first account must
            // be hidden.
            Assert.False(vk.inviteList.GetChild(2).gameObject.activeSelf);
            Press("UI_panel_vk_invite_content_button_invite_1");
            Assert.Equal("1003", VKontakte.Invites.Last());
            Assert.False(first.activeSelf);
            // Inviting one friend hides only that friend's button.
            Assert.True(vk.inviteList.GetChild(1).gameObject.activeSelf);
        }
        finally
        {
            // Reset in finally so later tests do not see this account, even when an assert fails.
            account.SetValue(null, null);
        }
    }

    [Fact]
    public void ProfileAndFriendsPicturesLoadingTogetherAllArrive()
    {
        Vk();
        Press("vk_vkontakte");
        Press("vk_invite");
        VKPictureLoader loader = Obj("save").GetComponent<VKPictureLoader>();
        // Textures are cleared so non-null results below prove both loads ran.
        GlobalManager.currentProfile.texPic = null;
        for (int i = 0; i < GlobalManager.friendList.Length; i++) GlobalManager.friendList[i].texPic = null;
        // Both loads start before any wait, so they run together.
        loader.LoadPictureProfileHandler();
        loader.LoadPictureFriendsListHandler();
        TestHost.Wait(0.5f);
        Assert.NotNull(GlobalManager.currentProfile.texPic);
        Assert.All(GlobalManager.friendList, friend => Assert.NotNull(friend.texPic));
    }
}
