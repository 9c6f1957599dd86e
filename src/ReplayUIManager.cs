/*
 * Drives the post-run screen: score counts, a rewarded-ad button with cooldown, Facebook/VK login
 * and share panels, and wait/error/success panels. Button presses arrive through static
 * EventTouchButton events. Asynchronous results from FBHandler, VKHandler and RewardsAds come back
 * through EventHideInterfacePanel.handlerWait into HidePanelWaitHandler, which closes the wait
 * panel and shows a success or error panel. UpdateButtonAds picks the ad button's state and swaps
 * the per-frame delegate that Update calls. currentPanel tracks the one open panel so the back
 * button can close it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

using Common;

public class ReplayUIManager : MonoBehaviour {
    delegate void UpdateFunction();
	const float TITLE_SPEED = 60.0f;
	float [] TITLE_WIDTH = new float [] {
		55.9f, 201.2f, 151.2f
	};
	public Text textTablet = null;
	public Text textCatsRun = null;
	public Text textCatsBest = null;
	public Text textBonus = null;
	public Text textTime = null;
	public Text textPlay = null;
    public Button buttonAds = null;
    public InterfacePanel panelLogin = null;
    public InterfacePanel panelShare = null;
	public InterfacePanel panelWait = null;
	public InterfacePanel panelError = null;
	public InterfacePanel panelSucceess = null;
	public GameObject buttonShareFb = null;
	public GameObject buttonShareVk = null;
	InterfacePanel currentPanel = null;
    Text textWaiting = null;
	Text textError = null;
	Text textSucceess = null;
    bool showAds = false;
	GameXmlParser gameXmlParser = null;
    FBHandler fb = null;
    VKHandler vk = null;
    RewardsAds ads = null;

    UpdateFunction currentButtonUpdateFunction = null;

	// Use this for initialization
	void Start() {
		// GetComponentsInChildren also searches the panel itself. Index [1] is the second Text
		// found, so the wait and error panels must each hold at least two.
		textWaiting = panelWait.GetComponentsInChildren<Text>() [1];
		textError = panelError.GetComponentsInChildren<Text>() [1];
		textSucceess = panelSucceess.GetComponentsInChildren<Text>() [0];

		gameXmlParser = GetComponent<GameXmlParser>();

        // The "save" and "services" objects must exist in the scene, or GetComponent is called on
        // null and Start throws.
        fb = GameObject.Find("save").GetComponent<FBHandler>();
        vk = GameObject.Find("save").GetComponent<VKHandler>();
        ads = GameObject.Find("services").GetComponent<RewardsAds>();

        showAds = false;

		// These run before UpdateInfo and UpdateButtonAds, which read GlobalManager's cooldown and
		// ad counts.
		GlobalManager.CheckCoolingDown ();
		GlobalManager.CheckAdsForTablets ();
		
		UpdateInfo ();
		// This also assigns currentButtonUpdateFunction. Update invokes that delegate without a
		// null check, so the assignment must happen here in Start.
		UpdateButtonAds ();

		print("REPLAY UI");
		// Ads need both ads enabled and the tutorial completed. The same condition picks the
		// "menu_banner" scene in TouchHomeHandler.
		if(Common.Methods.IsAdsOn() && GlobalManager.IsCompleteTutorial()) {
			print("REPLAY ADS");
			ads.ShowBanner();
            ads.ShowInterstitial();
		}

		GlobalManager.AddDeath();
	}

	void Update() {
		// This is either CoolingDownButton or the empty StaticButton, as chosen by
		// UpdateButtonAds.
		currentButtonUpdateFunction();
		
		// Escape acts as the home button; it does not close an open panel.
		if (Input.GetKeyDown (KeyCode.Escape))
			TouchHomeHandler ();
	}

	/// <summary>
	/// Every handler is removed again in OnDisable, so a disabled screen no longer reacts to the
	/// static events.
	/// </summary>
	void OnEnable() {
		EventTouchButton.handlerReplay += TouchReplayHandler;
		EventTouchButton.handlerHome += TouchHomeHandler;
		EventTouchButton.handlerTop += TouchTopHandler;
		EventTouchButton.handlerRate += TouchRateHandler;
		EventTouchButton.handlerShare += TouchShareHandler;
        EventTouchButton.handlerAds += TouchAdsHandler;
        EventTouchButton.handlerFacebook += TouchFacebookHandler;
        EventTouchButton.handlerVkontakte += TouchVkontakteHandler;
        EventTouchButton.handlerShareFacebook += TouchShareFacebookHandler;
        EventTouchButton.handlerShareVkontakte += TouchShareVkontakteHandler;
        EventTouchButton.handlerBackToMenu += TouchBackToMenuHandler;

		EventHideInterfacePanel.handlerWait += HidePanelWaitHandler;
	}
	
	void OnDisable() {
		EventTouchButton.handlerReplay -= TouchReplayHandler;
		EventTouchButton.handlerHome -= TouchHomeHandler;
		EventTouchButton.handlerTop -= TouchTopHandler;
		EventTouchButton.handlerRate -= TouchRateHandler;
		EventTouchButton.handlerShare -= TouchShareHandler;
        EventTouchButton.handlerAds -= TouchAdsHandler;
        EventTouchButton.handlerFacebook -= TouchFacebookHandler;
        EventTouchButton.handlerVkontakte -= TouchVkontakteHandler;
        EventTouchButton.handlerShareFacebook -= TouchShareFacebookHandler;
        EventTouchButton.handlerShareVkontakte -= TouchShareVkontakteHandler;
        EventTouchButton.handlerBackToMenu -= TouchBackToMenuHandler;
		
		EventHideInterfacePanel.handlerWait -= HidePanelWaitHandler;
	}
	
	void UpdateInfo() {
		textTablet.text = Common.Methods.GetText (GlobalManager.GetPlayerTablets ());
		textCatsRun.text = Common.Methods.GetText (GameManager.GetCats ());
		textCatsBest.text = Common.Methods.GetText (GlobalManager.GetPlayerCats ());
	}
	
	void StaticTitle() {
	}
	
	/// <summary>
	/// Runs every frame during cooldown and rewrites the remaining time. Once the cooldown ends,
	/// UpdateButtonAds picks a new state and swaps this delegate out.
	/// </summary>
	void CoolingDownButton() {
        if(!GlobalManager.IsCoolingDown()) {
            UpdateButtonAds();
		}
		else {
            int[] time = GlobalManager.GetLeftTime();
            textBonus.text = "str_menu_ads_title_3";
	       	gameXmlParser.UpdateText (); 
	        // Seconds are padded to two digits: {4, 5} shows as "4:05".
	        textTime.text = time[0].ToString() + ":" + time[1].ToString("00");
        }
	}
	
	void StaticButton() {
	}
	
	/// <summary>
	/// There are three states. Suppose ADS_MAX_RUNS_COUNT were 3 and 2 ads had been watched: 2 &lt;
	/// 3, so the pulsing button shows, or the text "2 / 3" shows if an ad was already rewarded on
	/// this screen. At 3 the final branch starts the cooldown and switches to the countdown.
	/// </summary>
	void UpdateButtonAds() {
		if (GlobalManager.IsCoolingDown ()) {
            SetTitleText(3);
            textTime.gameObject.SetActive(true);
			textPlay.gameObject.SetActive(false);
			buttonAds.gameObject.SetActive(false);

			currentButtonUpdateFunction = new UpdateFunction(CoolingDownButton);
		}
		else if (GlobalManager.GetAdsForTablet () < GameManager.ADS_MAX_RUNS_COUNT) {
            // showAds starts false in Start and becomes true only after a "reward_ads" success.
            // This allows one reward per visit to this screen.
            if(!showAds) {
                SetTitleText(1);
			    textTime.gameObject.SetActive(false);
			    textPlay.gameObject.SetActive(false);
			    buttonAds.gameObject.SetActive(true);
                buttonAds.interactable = true;
                buttonAds.GetComponent<Animator>().Play("anim_touch_button_pulse");

                currentButtonUpdateFunction = new UpdateFunction(StaticButton);
            }
            else {
                SetTitleText(2);
                textTime.gameObject.SetActive(false);
                textPlay.gameObject.SetActive(true);
                textPlay.text = GlobalManager.GetAdsForTablet().ToString() + " / " + GameManager.ADS_MAX_RUNS_COUNT.ToString();
                buttonAds.gameObject.SetActive(false);
                buttonAds.interactable = false;
                buttonAds.GetComponent<Animator>().Stop();

                currentButtonUpdateFunction = new UpdateFunction(StaticButton);
            }
		}
		else {
            GlobalManager.SetCoolingDown();
            
            SetTitleText(3);
			textTime.gameObject.SetActive(true);
			textPlay.gameObject.SetActive(false);
			buttonAds.gameObject.SetActive(false);

			currentButtonUpdateFunction = new UpdateFunction(CoolingDownButton);
		}
	}

    /// <summary>
    /// An index of 1 reads the "str_menu_ads_title_1" row. "&lt;param1&gt;" is replaced by
    /// ADS_TABLETS_COUNT, so with a count of 5, "Get &lt;param1&gt;" becomes "Get 5".
    /// </summary>
    void SetTitleText(int index) {
        string text = gameXmlParser.GetRowText("str_menu_ads_title_" + index.ToString());
        if (text.Contains ("<param1>")) {
		    text = text.Replace ("<param1>", GameManager.ADS_TABLETS_COUNT.ToString());
	    }
        textBonus.text = text;
    }
	
	/// <summary>
	/// The key is built from the type, so "share" becomes "str_menu_waiting_share". UpdateText is
	/// called after each key is written.
	/// </summary>
	void ShowPanelWait(string type) {
		textWaiting.text = "str_menu_waiting_" + type;
		gameXmlParser.UpdateText ();
		
		panelWait.Show ();
		currentPanel = panelWait;
	}
	
	void HidePanelWait() {
		textWaiting.text = string.Empty;
		gameXmlParser.UpdateText ();

		panelWait.Hide ();
		currentPanel = null;
	}

	void ShowPanelError(string type) {
		textError.text = "str_menu_error_" + type;
		gameXmlParser.UpdateText ();
		
		panelError.Show();
		currentPanel = panelError;
	}

	/// <summary>
	/// "ads_tablets" becomes "str_menu_ads_tablets_good". The placeholder is replaced after
	/// UpdateText has run on the key.
	/// </summary>
	void ShowPanelSucceess(string type) {
		textSucceess.text = "str_menu_" + type + "_good";
		gameXmlParser.UpdateText ();
		if (textSucceess.text.Contains ("<param1>"))
			textSucceess.text = textSucceess.text.Replace ("<param1>", GameManager.ADS_TABLETS_COUNT.ToString());
				
		panelSucceess.Show();
		currentPanel = panelSucceess;
	}

	/// <summary>
	/// Both branches hide the wait panel first. On failure the type becomes the error key suffix,
	/// so "host" gives "str_menu_error_host". On success only "vkshare" and "reward_ads" show a
	/// panel; "share" and the "auth_" types record analytics only.
	/// </summary>
	void HidePanelWaitHandler(string type, bool succeess) {
		if (succeess) {
			HidePanelWait();
			if (type == "vkshare") {
				ShowPanelSucceess("vkpostmessage");

				Common.Methods.AnalyticsPostingSocialNetwork("vk", "share new record");
			}
			else if (type == "share") {
				Common.Methods.AnalyticsPostingSocialNetwork("fb", "share new record");
			}
			else if(type == "auth_fb") {
				Common.Methods.AnalyticsConnectingSocialNetwork("fb");
            } else if (type == "auth_vk") {
                Common.Methods.AnalyticsConnectingSocialNetwork("vk");
            } else if (type == "reward_ads") {
                // showAds is set before UpdateButtonAds so the button switches to the "n / max"
                // text state.
                showAds = true;
                GlobalManager.AddAdsToTablet();
                GlobalManager.ChangePlayerTablets(GameManager.ADS_TABLETS_COUNT);

                Common.Methods.SendAnalyticsDataGetTablets("ads", GameManager.ADS_TABLETS_COUNT);

                UpdateInfo();
                UpdateButtonAds();

                ShowPanelSucceess("ads_tablets");
            }
		}
		else {
			HidePanelWait();
			ShowPanelError(type);
		}
	}

	void TouchReplayHandler() {
		// Static floor state is reset before the game scene reloads.
		FloorManager.ResetStatic ();
		Loading.LoadNewScene ("test");
	}
	
	void TouchHomeHandler() {
         if (Common.Methods.IsAdsOn() && GlobalManager.IsCompleteTutorial()) {
            Loading.LoadNewScene("menu_banner");
		} 
        else {
            Loading.LoadNewScene("menu");
        }
	}
	
	void TouchTopHandler() {
		ShowPanelWait ("leaderboard");
		GoogleGamesHandler.ShowLeaderboard ();
	}
	
	void TouchRateHandler() {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.grannyrun&ah=YOUR_AH_TOKEN&hl=ru");
	}
	
	/// <summary>
	/// With login on but an empty current login, nothing opens. Only the button for the network
	/// currently logged in is enabled.
	/// </summary>
	void TouchShareHandler() {		
		if(GlobalManager.IsLoginOn ()) {
			if (GlobalManager.GetCurrentLogin () != string.Empty) {
				panelShare.Show();
				currentPanel = panelShare;

                if (GlobalManager.GetCurrentLogin() == "facebook") {
                    buttonShareFb.SetActive(true);
                    buttonShareVk.SetActive(false);
                } else if (GlobalManager.GetCurrentLogin() == "vkontakte") {
                    buttonShareFb.SetActive(false);
                    buttonShareVk.SetActive(true);
                }
			}
		}
		else {
			panelLogin.Show();
			currentPanel = panelLogin;
		}
	}
	
	void TouchFacebookHandler() {
		// The login panel closes first; ShowPanelWait then makes the wait panel the current one.
		// The result returns as "auth_fb" or as a "fbconnect"/"host" failure.
		panelLogin.Hide();
		currentPanel = null;
		
		ShowPanelWait("auth_fb");

        fb.CallFBLogin();
    }

    void TouchVkontakteHandler() {
        panelLogin.Hide();
        currentPanel = null;

        ShowPanelWait("auth_vk");

        vk.LoginManual();
    }

	void TouchShareFacebookHandler() {
		panelShare.Hide ();
		currentPanel = null;
		
		ShowPanelWait ("share");
		
		string title = gameXmlParser.GetRowText ("str_post_message_title");
		
        string message = gameXmlParser.GetRowText("str_post_message_body");
        // "<param1>" in the body is replaced by the best cat count from
        // GlobalManager.GetPlayerCats.
        if (message.Contains("<param1>")) {
            message = message.Replace("<param1>", GlobalManager.GetPlayerCats().ToString());
        }
        string link = "http://games.example/games/super-granny-run/";
		string linkImage = "http://games.example/wp-content/uploads/2016/07/granny_run_sn.png";

        // FBHandler.HandleResult later publishes "share" on success or a failure type, which
        // closes this wait panel.
        fb.SharePost(title, message, link, linkImage);
	}
	
	void TouchShareVkontakteHandler() {
		panelShare.Hide ();
		currentPanel = null;
		
		// No wait panel is shown for VK. Being offline shows the "vkconnect" error at once.
		if (Common.Methods.IsNetworkAvailable ()) {
            string gameName = gameXmlParser.GetRowText("str_game_name");

            string message = gameXmlParser.GetRowText("str_post_message_body");
            if (message.Contains("<param1>")) {
                message = message.Replace("<param1>", GlobalManager.GetPlayerCats().ToString());
            }

            vk.SharePost(gameName, message, "vk_share.jpg");
        } else {
			ShowPanelError("vkconnect");
		}
    }
	
	void TouchBackToMenuHandler() {
		// The check relies on Unity's null test for objects, so nothing happens when no panel is
		// tracked.
		if (currentPanel) {
			currentPanel.Hide ();
			currentPanel = null;
		}
	}
    
    void TouchAdsHandler() {
        // Ignored after a reward on this screen. The outcome returns through the "reward_ads"
        // type.
        if(!showAds) {
            ShowPanelWait("reward_ads");
            ads.CheckShowRewardedVideo();
        }
    }
}
