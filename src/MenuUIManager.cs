/*
 * Drives the main menu: handlers subscribed in OnEnable react to static button events and to the
 * wait-panel result event. currentPanel is the panel the back action closes next, and mainPanel is
 * the shop or options panel to fall back to. Store purchases and sign-ins first show the wait
 * panel. HidePanelWaitHandler then receives the result and grants the goods or shows an error
 * keyed by the same type string. Start caches panel labels and fills counters, skins, option
 * icons, credits and prices, and Update scrolls the title each frame.
 */
using UnityEngine;
using Common;
using UnityEngine.UI;

public class MenuUIManager : MonoBehaviour {
	
	/// <summary>
	/// Scroll speed of the title in UI units per second; MoveTitle scales it by Time.deltaTime.
	/// </summary>
	const float TITLE_SPEED = 60.0f;
	/// <summary>
	/// Tint for an option icon whose setting is off; icons for settings that are on are drawn
	/// white.
	/// </summary>
	const float IMAGE_OPTIONS_R = 0.09f;
	const float IMAGE_OPTIONS_G = 0.078f;
	const float IMAGE_OPTIONS_B = 0.435f;	
	/// <summary>
	/// Number of credit rows; SetCredits requests text keys str_credits_name_0 through
	/// str_credits_name_48.
	/// </summary>
	const int CREDITS_COUNT = 49;

	public Text textTablet;
	public Text textCat;
	public Text textShopTablet;
	/// <summary>
	/// Entry i shows the price from Purchaser.GetPriceForProduct(i), so the array order must match
	/// the product indices.
	/// </summary>
	public Text[] textsPurchasing;

	public Button buttonPlay;
	public Button buttonBuySmallPack;
	public Button buttonBuyBigPack;
	public Button buttonBuyNoAds;

	public Image imageMusic;
	public Image imageSound;
	public Image imageTv;

	public InterfacePanel panelShop;
	public InterfacePanel panelOptions;
	public InterfacePanel panelNotablets;
	public InterfacePanel panelCredits;	
	public InterfacePanel panelWait;
	public InterfacePanel panelError;
	public InterfacePanel panelBuySkin;
	public InterfacePanel panelInfo;

	public RectTransform title;
	public RectTransform custom;
	public RectTransform textsCredits;
	public GameObject textCredits;

	/// <summary>
	/// Null means no panel is open and the back action does nothing.
	/// </summary>
	InterfacePanel currentPanel = null;
	/// <summary>
	/// Set only by the shop and options handlers; the back action returns here from the wait and
	/// error panels.
	/// </summary>
	InterfacePanel mainPanel = null;

	ButtonSkin[] skinButtons = null;
	/// <summary>
	/// -1 means no skin is waiting for confirmation in the buy-skin dialog.
	/// </summary>
	int currentSkinIndex = -1;

	GameXmlParser gameXmlParser = null;

	/// <summary>
	/// Wrap limit for the title's x position, computed once in Start.
	/// </summary>
	float titleOffset;

	Text textWaiting = null;
	Text textError = null;
	Text textInfo = null;
	Text textBuySkin = null;

	RewardsAds ads = null;

	void Start() {
		// Example: width 800 and start x 100 give 700, so the title wraps from below x -700 back
		// to x 700.
		titleOffset = title.rect.width - title.anchoredPosition.x;
		skinButtons = custom.GetComponentsInChildren<ButtonSkin>();
		gameXmlParser = GetComponent<GameXmlParser>();
		// The indexes depend on child order: the second Text in the wait and error panels and the
		// first in the buy-skin and info panels.
		textWaiting = panelWait.GetComponentsInChildren<Text>()[1];
		textError = panelError.GetComponentsInChildren<Text>()[1];
		textBuySkin = panelBuySkin.GetComponentsInChildren<Text>()[0];
		textInfo = panelInfo.GetComponentsInChildren<Text>()[0];
		ads = GameObject.Find ("services").GetComponent<RewardsAds> ();
		UpdateInfo();
		UpdateSkinsInfo();
		UpdateOptions();
		UpdateButtonBuyNoAds();
		SetCredits();
		SetPrice();
		// The banner appears only when ads are still on and the tutorial has been completed.
		if (Methods.IsAdsOn() && GlobalManager.IsCompleteTutorial()) {
			ads.ShowBanner();
		}

        Scrollbar scrollbarSkins = GameObject.Find("UI_panel_shop_custom_scrollbar").GetComponent<Scrollbar>();
        // Each scrollbar is set to its 1.0 end so the lists start at the same scroll position each
        // time the menu opens.
        scrollbarSkins.value = 1.0f;
        Scrollbar scrollbarOptionsInfo = GameObject.Find("UI_panel_options_info_scrollbar").GetComponent<Scrollbar>();
        scrollbarOptionsInfo.value = 1.0f;
        Scrollbar scrollbarOptionsOptions = GameObject.Find("UI_panel_options_options_scrollbar").GetComponent<Scrollbar>();
        scrollbarOptionsOptions.value = 1.0f;

        TryConnectToGooglePlayGames();
    }

	void Update() {
		MoveTitle();
		if (Input.GetKeyDown(KeyCode.Escape)) {
			TouchBackToMenuHandler();
		}
	}

	/// <summary>
	/// Static, so the value survives menu scene reloads and sign-in is attempted only once per run.
	/// </summary>
	static bool tryConnectToGooglePlayGames = false;
	void TryConnectToGooglePlayGames() {
		if (!tryConnectToGooglePlayGames) {
			// The wait panel closes when a "googleauth" result arrives; the offline branch
			// publishes a failure at once, which leads to an error panel.
			ShowPanelWait("leaderboard");
			tryConnectToGooglePlayGames = true;
			if (Methods.IsNetworkAvailable()) {
				GoogleGamesHandler.AuthenticateGoogleServices();
			} else {
				EventHideInterfacePanel.Publish(Interface.Panels.Wait, "googleauth", false);
			}
		}
	}

	void MoveTitle() {
		// The offset is negative, so the title moves left. At 60 fps, deltaTime ≈ 0.0167 gives
		// about 1 unit per frame.
		float offset = -Time.deltaTime * TITLE_SPEED;
		title.anchoredPosition = new Vector2(title.anchoredPosition.x + offset, title.anchoredPosition.y);
		if (title.anchoredPosition.x < -titleOffset) {
			title.anchoredPosition = new Vector2(titleOffset, title.anchoredPosition.y);
		}
	}

	void CharacterEnterDoorHandler() {
		// TouchPlayHandler disables Play, and it is enabled again only after this door event.
		buttonPlay.interactable = true;
	}

	void UpdateInfo() {
		textTablet.text = Methods.GetText(GlobalManager.GetPlayerTablets());
		textShopTablet.text = Methods.GetText(GlobalManager.GetPlayerTablets());
		textCat.text = Methods.GetText(GlobalManager.GetPlayerCats());
	}

	void UpdateSkinsInfo() {
		for (int i = 0; i < skinButtons.Length; ++i) {
			// Each button's skin value is the index passed to GlobalManager for both the owned and
			// the selected checks.
			skinButtons[i].UpdateState(GlobalManager.IsEnableTileSkin(skinButtons[i].skin), GlobalManager.IsSelectedTileSkin(skinButtons[i].skin));
		}
	}

	void UpdateButtonBuyNoAds() {
		if (Methods.IsAdsOn()) {
			buttonBuyNoAds.interactable = true;
		} else {
			buttonBuyNoAds.interactable = false;
		}
	}

	void UpdateOptions() {
		if (GlobalManager.IsMusicOn()) {
			imageMusic.color = new Vector4(1, 1, 1, 1);
		} else {
			imageMusic.color = new Vector4(IMAGE_OPTIONS_R, IMAGE_OPTIONS_G, IMAGE_OPTIONS_B, 1);
		}
		if (GlobalManager.IsSoundOn()) {
			imageSound.color = new Vector4(1, 1, 1, 1);
		} else {
			imageSound.color = new Vector4(IMAGE_OPTIONS_R, IMAGE_OPTIONS_G, IMAGE_OPTIONS_B, 1);
		}
		if (GlobalManager.IsTvOn()) {
			imageTv.color = new Vector4(1, 1, 1, 1);
		} else {
			imageTv.color = new Vector4(IMAGE_OPTIONS_R, IMAGE_OPTIONS_G, IMAGE_OPTIONS_B, 1);
		}
		gameXmlParser.UpdateText();
	}

	void SetCredits() {
		GameObject[] objs = new GameObject[CREDITS_COUNT];
		// Rows are stacked 16 units apart downward; for example, row 3 sits at y = -48.
		for (int i = 0; i < CREDITS_COUNT; ++i) {
			Quaternion rot = new Quaternion(0, 0, 0, 0);
			Vector3 position = new Vector3(0, -16 * i, 0);
			objs[i] = Instantiate(textCredits, position, rot);
			objs[i].name = "panel_credits_name_" + i.ToString();
			// Passing false keeps the instantiate position as the local position under the credits
			// container.
			objs[i].transform.SetParent(textsCredits.transform, false);
			// Upper-casing happens before the bracket pass below, which does not change brackets.
			objs[i].GetComponent<Text>().text = gameXmlParser.GetRowText("str_credits_name_" + i.ToString()).ToUpper();
		}
		for (int i = 0; i < CREDITS_COUNT; ++i) {
			string text = objs[i].GetComponent<Text>().text;
			// Rows containing '[' lose all square brackets, switch to a fixed color and shrink by
			// 2 font points.
			if (text.Contains("[")) {
				text = text.Replace("[", string.Empty);
				text = text.Replace("]", string.Empty);
				objs[i].GetComponent<Text>().text = text;
				objs[i].GetComponent<Text>().color = new Color(0.96f, 0.8745f, 0.0f);
				objs[i].GetComponent<Text>().fontSize -= 2;
			}
		}
	}

	public void SetPrice() {
		for (int i = 0; i < textsPurchasing.GetLength(0); i++) {
			textsPurchasing [i].text = Purchaser.GetPriceForProduct (i);
		}
	}

	void ShowPanelWait(string type) {		
		// The label gets a key such as "str_menu_waiting_loading", and UpdateText runs after it,
		// in the same order as in ShowPanelError.
		textWaiting.text = "str_menu_waiting_" + type;
		gameXmlParser.UpdateText();
		panelWait.Show();
		currentPanel = panelWait;
	}

	void HidePanelWait() {
		textWaiting.text = string.Empty;
		gameXmlParser.UpdateText();
		panelWait.Hide();
		// Falls back to the shop or options panel if one was opened; otherwise nothing is left as
		// current.
		if (mainPanel) {
			currentPanel = mainPanel;
		} else {
			currentPanel = null;
		}
	}

	void ShowPanelError(string type) {		
		textError.text = "str_menu_error_" + type;
		gameXmlParser.UpdateText();
		panelError.Show();
		currentPanel = panelError;
	}

	/// <summary>
	/// type is a product id, "googleauth" or "host". On success, only the three product ids grant
	/// goods, and other types just close the wait panel. On failure, the error key is built from
	/// type, for example "str_menu_error_no_ads".
	/// </summary>
	void HidePanelWaitHandler(string type, bool succeess) {
		if (succeess) {
			HidePanelWait();
			UpdateOptions();
			switch(type) {
			case "tablet_package_1":
				GlobalManager.BuySmallPack();
				UpdateInfo();
				break;
			case "tablet_package_2":
				GlobalManager.BuyBigPack();
				UpdateInfo();
				break;
			case "no_ads":
				GlobalManager.BuyNoAds();
				UpdateInfo();
				ads.HideBanner();
				break;
			}
		} else {
			HidePanelWait();
			ShowPanelError(type);
			UpdateButtonBuyNoAds();
		}
		// Runs on both success and failure, so the sign-in info prompt can appear over an error
		// panel.
		if (type == "googleauth" && VkAuthController.IsNeedAuth()) {
			panelInfo.Show();
			textInfo.text = gameXmlParser.GetRowText("str_menu_info_vk_auth");
			currentPanel = panelInfo;
		}
		// The buy buttons disabled by the purchase handlers are enabled again here whatever the
		// outcome; no-ads stays disabled once ads are off.
		UpdateButtonBuyNoAds();
		buttonBuySmallPack.interactable = true;
		buttonBuyBigPack.interactable = true;
	}

	void TouchPlayHandler () {
		buttonPlay.interactable = false;
	}

	void TouchShopHandler() {
		panelShop.Show();
		currentPanel = panelShop;
		// Recorded so the back action returns to the shop after a wait or error panel.
		mainPanel = panelShop;
	}

	void TouchOptionsHandler () {
		panelOptions.Show();
		currentPanel = panelOptions;
		mainPanel = panelOptions;
	}
	
	void TouchBackToMenuHandler () {
		// Each back step closes only the top panel: credits return to options, wait and error
		// return to mainPanel, and buy-skin returns to shop. Any other panel clears both
		// references.
		if (currentPanel) {
			currentPanel.Hide();
			if (currentPanel == panelCredits) {				
				// Resets the credits animation that TouchCreditsHandler started with the "start"
				// trigger.
				textsCredits.GetComponent<Animator>().SetTrigger("reset");
				currentPanel = panelOptions;
			} else if (currentPanel == panelError || currentPanel == panelWait) {
				// mainPanel may be null, in which case no panel remains current.
				currentPanel = mainPanel;
			} else if (currentPanel == panelBuySkin) {
				currentPanel = panelShop;
			} else {
				currentPanel = null;
				mainPanel = null;
			}
		}
	}

	void TouchBuySmallPackHandler() {
		// The button stays disabled until HidePanelWaitHandler receives the purchase result.
		buttonBuySmallPack.interactable = false;
		Purchaser.BuyMethod("tablet_package_1");
		ShowPanelWait("loading");
	}

	void TouchBuyBigPackHandler() {
		buttonBuyBigPack.interactable = false;
		Purchaser.BuyMethod("tablet_package_2");
		ShowPanelWait("loading");
	}

	void TouchBuyNoadsHandler() {
		// No-ads can be bought only while ads are still on; otherwise the touch is ignored.
		if (Methods.IsAdsOn()) {
			buttonBuyNoAds.interactable = false;
			Purchaser.BuyMethod("no_ads");
			ShowPanelWait("loading");
		}
	}

	void TouchYesHandler() {
		// Yes and No are shared by the buy-skin and info dialogs and routed by the current panel;
		// they are ignored when neither is current.
		if (currentPanel == panelBuySkin) {
			TouchBuySkinYesHandler();
		} else if (currentPanel == panelInfo) {
			TouchInfoYesHandler();
		}
	}

	void TouchNoHandler() {
		if (currentPanel == panelBuySkin) {
			TouchBuySkinNoHandler();
		} else if (currentPanel == panelInfo) {
			TouchInfoNoHandler();
		}
	}

	void TouchBuySkinHandler(int index) {		
		// Three cases: a locked skin opens the confirm dialog with its cost substituted for
		// <param1>; an owned but unselected skin is selected at once; a selected skin does
		// nothing.
		if (!GlobalManager.IsEnableTileSkin(index)) {			
			textBuySkin.text = gameXmlParser.GetRowText("str_menu_buy_skin_window");
			if (textBuySkin.text.Contains("<param1>")) {
				textBuySkin.text = textBuySkin.text.Replace("<param1>", GlobalManager.GetTileSkinCost(index).ToString());
			}
			currentSkinIndex = index;
			panelBuySkin.Show();
			currentPanel = panelBuySkin;
		} else if (!GlobalManager.IsSelectedTileSkin(index)) {
			GlobalManager.SetCurrentTileSkin(index);
			UpdateSkinsInfo();
		}		
	}

	void TouchBuySkinYesHandler() {
		// -1 means the dialog was already resolved, so a repeated Yes does nothing.
		if (currentSkinIndex != -1) {
			if (GlobalManager.IsEnableTileSkin(currentSkinIndex)) {				
				if (!GlobalManager.IsSelectedTileSkin(currentSkinIndex)) {
					GlobalManager.SetCurrentTileSkin(currentSkinIndex);
					UpdateSkinsInfo();
				} 
			} else {				
				// A true result updates the counters and selects the new skin; false opens the
				// no-tablets panel. In both cases the dialog closes and back returns to the shop.
				if (GlobalManager.BuyTileSkin(currentSkinIndex)) {
					UpdateInfo();
					GlobalManager.SetCurrentTileSkin(currentSkinIndex);
					UpdateSkinsInfo();
				} else {					
					panelNotablets.Show();
				} 
				panelBuySkin.Hide();										
				currentSkinIndex = -1;
				currentPanel = panelShop;
			}
		}
	}

	void TouchBuySkinNoHandler() {
		panelBuySkin.Hide();		
		currentSkinIndex = -1;
		currentPanel = panelShop;
	}

	void TouchMusicHandler() {
		GlobalManager.ChangeMusic();
		// Publishing the change lets GameplayMus reapply its volume; UpdateOptions then redraws
		// the icons from the new setting.
		EventChangeSettings.PublishChangeMusic();
		UpdateOptions();
	}
	
	void TouchSoundHandler() {
		GlobalManager.ChangeSound();
		EventChangeSettings.PublishChangeSound();
		UpdateOptions();
	}

	void TouchTvHandler() {
		GlobalManager.ChangeTv();
		EventChangeSettings.PublishChangeTv();
		UpdateOptions();
	}

	void TouchCreditsHandler() {
		panelCredits.Show();
		currentPanel = panelCredits;
		textsCredits.GetComponent<Animator>().SetTrigger("start");
	}

	void TouchSupportHandler() {
		Application.OpenURL("http://studio.example/game-support/");
	}

	void TouchTermsOfUseHandler() {
		Application.OpenURL("http://studio.example/terms-of-use/");
	}

	void TouchPrivatePolicyHandler() {
		Application.OpenURL("http://studio.example/privacy-policy/");
	}
	
	void TouchMoreGamesHandler() {
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample%20Studio");
		Common.Methods.SendAnalyticsDataTouchMoreGames();
	}

	void TouchOkHandler() {
		panelNotablets.Hide();
	}

	void TouchVkWindowHandler() {
		ShowPanelWait("vkwindow");
		// Offline, a failure is published with type "host", so the wait panel is replaced by the
		// "str_menu_error_host" error.
		if (Methods.IsNetworkAvailable()) {
			GlobalManager.LoadAdditiveScene("vk");
		} else {
			EventHideInterfacePanel.Publish(Interface.Panels.Wait, "host", false);
		}
	}

	void TouchInfoYesHandler() {
		// Clears the info prompt and then loads the same "vk" scene as the VK button, without the
		// network check.
		panelInfo.Hide();
		currentPanel = null;
		ShowPanelWait("vkwindow");
		GlobalManager.LoadAdditiveScene("vk");
	}

	void TouchInfoNoHandler() {
		panelInfo.Hide();
		currentPanel = null;
	}

	void OnEnable() {
		// The events are static, so every subscription here is removed in OnDisable to stop them
		// calling a disabled or destroyed menu.
		EventCharacterEnterDoor.OnCharacterEnterDoorEvent += CharacterEnterDoorHandler;
		EventTouchButton.handlerPlay += TouchPlayHandler;
		EventTouchButton.handlerShop += TouchShopHandler;
		EventTouchButton.handlerOptions += TouchOptionsHandler;
		EventTouchButton.handlerBackToMenu += TouchBackToMenuHandler;
		EventTouchButton.handlerBuySmallPack += TouchBuySmallPackHandler;
		EventTouchButton.handlerBuyBigPack += TouchBuyBigPackHandler;
		EventTouchButton.handlerBuyNoads += TouchBuyNoadsHandler;
		EventTouchButton.handlerBuySkin += TouchBuySkinHandler;
		EventTouchButton.handlerMusic += TouchMusicHandler;
		EventTouchButton.handlerSound += TouchSoundHandler;
		EventTouchButton.handlerTv += TouchTvHandler;
		EventTouchButton.handlerCredits += TouchCreditsHandler;
		EventTouchButton.handlerSupport += TouchSupportHandler;
		EventTouchButton.handlerTermsOfUse += TouchTermsOfUseHandler;
		EventTouchButton.handlerPrivatePolicy += TouchPrivatePolicyHandler;
		EventTouchButton.handlerOk += TouchOkHandler;
		EventTouchButton.handlerYes += TouchYesHandler;
		EventTouchButton.handlerNo += TouchNoHandler;
		EventTouchButton.handlerMoreGames += TouchMoreGamesHandler;
		EventTouchButton.handlerVkWindow += TouchVkWindowHandler;	
		EventHideInterfacePanel.handlerWait += HidePanelWaitHandler;
	}

	void OnDisable() {
		EventCharacterEnterDoor.OnCharacterEnterDoorEvent -= CharacterEnterDoorHandler;
		EventTouchButton.handlerPlay -= TouchPlayHandler;
		EventTouchButton.handlerShop -= TouchShopHandler;
		EventTouchButton.handlerOptions -= TouchOptionsHandler;
		EventTouchButton.handlerBackToMenu -= TouchBackToMenuHandler;
		EventTouchButton.handlerBuySmallPack -= TouchBuySmallPackHandler;
		EventTouchButton.handlerBuyBigPack -= TouchBuyBigPackHandler;
		EventTouchButton.handlerBuyNoads -= TouchBuyNoadsHandler;
		EventTouchButton.handlerBuySkin -= TouchBuySkinHandler;
		EventTouchButton.handlerMusic -= TouchMusicHandler;
		EventTouchButton.handlerSound -= TouchSoundHandler;
		EventTouchButton.handlerTv -= TouchTvHandler;
		EventTouchButton.handlerCredits -= TouchCreditsHandler;
		EventTouchButton.handlerSupport -= TouchSupportHandler;
		EventTouchButton.handlerTermsOfUse -= TouchTermsOfUseHandler;
		EventTouchButton.handlerPrivatePolicy -= TouchPrivatePolicyHandler;
		EventTouchButton.handlerOk -= TouchOkHandler;
		EventTouchButton.handlerYes -= TouchYesHandler;
		EventTouchButton.handlerNo -= TouchNoHandler;
		EventTouchButton.handlerMoreGames -= TouchMoreGamesHandler;
		EventTouchButton.handlerVkWindow -= TouchVkWindowHandler;		
		EventHideInterfacePanel.handlerWait -= HidePanelWaitHandler;
	}

}
