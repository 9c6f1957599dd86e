using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Common;

/// <summary>
/// Level UI: the counters and the pause, continue, death and record panels. The wait and error
/// panels need at least two Text components with the message second, as in the menu.
/// </summary>
public class GameUIManager : MonoBehaviour {

	/// <summary>
	/// Seconds of scaled time, so the record panel stays up while the game is paused.
	/// </summary>
	const float RECORD_TIME = 2.0f;

	public Text textTile;
	public Text textCat;
	public Text textTablet;
	public Text textContinueCost;

	public InterfacePanel panelContinue;
	public InterfacePanel panelDeath;
	public InterfacePanel panelRecord;
	public InterfacePanel panelPause;
	public InterfacePanel panelWait;
	public InterfacePanel panelError;

	InterfacePanel currentPanel = null;
	InterfacePanel mainPanel = null;

	Text textWaiting = null;
	Text textError = null;

	bool recordShown = false;

	GameXmlParser gameXmlParser = null;
	RewardsAds ads = null;

	void Start() {
		textWaiting = panelWait.GetComponentsInChildren<Text>()[1];
		textError = panelError.GetComponentsInChildren<Text>()[1];
		gameXmlParser = GetComponent<GameXmlParser>();
		// services is made in the logo scene; without it Find gives null and this line throws.
		ads = GameObject.Find("services").GetComponent<RewardsAds>();
		// With a cost of 5, a row such as "Continue: <param1>" reads "Continue: 5".
		textContinueCost.text = gameXmlParser.GetRowText("str_game_continue_cost").Replace("<param1>", GameManager.CONTINUE_TABLETS_COST.ToString());
		// The count events report only changes, so the current values are read once here.
		AddTileHandler(TileManager.GetCurrentTileCount());
		UpdateInfo();
	}

	/// <summary>
	/// The events are static, so a handler left attached would keep a disabled or destroyed manager
	/// in them.
	/// </summary>
	void OnEnable() {
		EventShowInterfacePanel.handlerContinue += ShowContinueHandler;
		EventShowInterfacePanel.handlerDeath += ShowDeathHandler;
		EventShowInterfacePanel.handlerRecord += ShowRecordHandler;
		EventTouchButton.handlerPause += TouchPauseHandler;
		EventTouchButton.handlerResume += TouchResumeHandler;
		EventTouchButton.handlerMenu += TouchMenuHandler;
		EventTouchButton.handlerRestart += TouchRestartHandler;
		EventTouchButton.handlerContinueTablets += TouchContinueTabletsHandler;
		EventTouchButton.handlerContinueAdvertising += TouchContinueAdvertisingHandler;
		EventTouchButton.handlerContinueClose += TouchContinueCloseHandler;
		EventTouchButton.handlerBackToMenu += TouchBackToMenuHandler;
		EventHideInterfacePanel.handlerWait += HidePanelWaitHandler;
		EventAddTile.OnAddTileEvent += AddTileHandler;
		EventAddCat.OnAddCatEvent += AddCountHandler;
		EventAddTablet.OnAddTabletEvent += AddCountHandler;
	}

	void OnDisable() {
		EventShowInterfacePanel.handlerContinue -= ShowContinueHandler;
		EventShowInterfacePanel.handlerDeath -= ShowDeathHandler;
		EventShowInterfacePanel.handlerRecord -= ShowRecordHandler;
		EventTouchButton.handlerPause -= TouchPauseHandler;
		EventTouchButton.handlerResume -= TouchResumeHandler;
		EventTouchButton.handlerMenu -= TouchMenuHandler;
		EventTouchButton.handlerRestart -= TouchRestartHandler;
		EventTouchButton.handlerContinueTablets -= TouchContinueTabletsHandler;
		EventTouchButton.handlerContinueAdvertising -= TouchContinueAdvertisingHandler;
		EventTouchButton.handlerContinueClose -= TouchContinueCloseHandler;
		EventTouchButton.handlerBackToMenu -= TouchBackToMenuHandler;
		EventHideInterfacePanel.handlerWait -= HidePanelWaitHandler;
		EventAddTile.OnAddTileEvent -= AddTileHandler;
		EventAddCat.OnAddCatEvent -= AddCountHandler;
		EventAddTablet.OnAddTabletEvent -= AddCountHandler;
	}

	void AddTileHandler(int count) {
		textTile.text = Methods.GetText(count);
	}

	void AddCountHandler(int count) {
		UpdateInfo();
	}

	void UpdateInfo() {
		textCat.text = Methods.GetText(GameManager.GetCats());
		textTablet.text = Methods.GetText(GameManager.GetTablets());
	}

	void ShowMainPanel(InterfacePanel panel) {
		panel.Show();
		currentPanel = panel;
		mainPanel = panel;
	}

	void ShowPanelWait(string type) {
		// The label gets a row key, e.g. str_menu_waiting_reward_ads, and UpdateText then resolves
		// it.
		textWaiting.text = "str_menu_waiting_" + type;
		gameXmlParser.UpdateText();
		panelWait.Show();
		currentPanel = panelWait;
	}

	void HidePanelWait() {
		textWaiting.text = string.Empty;
		gameXmlParser.UpdateText();
		panelWait.Hide();
		currentPanel = mainPanel;
	}

	void ShowPanelError(string type) {
		textError.text = "str_menu_error_" + type;
		gameXmlParser.UpdateText();
		panelError.Show();
		currentPanel = panelError;
	}

	/// <summary>
	/// A rewarded video that ends with "reward_ads" continues the run; any failure shows the error
	/// panel for its type over the continue panel.
	/// </summary>
	void HidePanelWaitHandler(string type, bool succeess) {
		// Order matters: HidePanelWait resets currentPanel to mainPanel, and the error panel must
		// take it after.
		HidePanelWait();
		if (!succeess) {
			ShowPanelError(type);
		} else if (type == "reward_ads") {
			Continue();
		}
	}

	void ShowContinueHandler() {
		ShowMainPanel(panelContinue);
	}

	void ShowDeathHandler() {
		ShowMainPanel(panelDeath);
	}

	/// <summary>
	/// Every cat past the best raises the record event, so the panel shows once per run.
	/// </summary>
	void ShowRecordHandler() {
		if (!recordShown) {
			recordShown = true;
			panelRecord.Show();
			// Invoke goes by method name, so renaming HidePanelRecord silently stops the hide.
			Invoke("HidePanelRecord", RECORD_TIME);
		}
	}

	void HidePanelRecord() {
		panelRecord.Hide();
	}

	void SetPause(bool value) {
		GameManager.pause = value;
		Time.timeScale = value ? 0 : 1;
	}

	/// <summary>
	/// Pausing works only while no other panel is open.
	/// </summary>
	void TouchPauseHandler() {
		if (!currentPanel) {
			SetPause(true);
			ShowMainPanel(panelPause);
		}
	}

	void TouchResumeHandler() {
		if (currentPanel == panelPause) {
			panelPause.Hide();
			currentPanel = null;
			mainPanel = null;
			SetPause(false);
		}
	}

	void TouchMenuHandler() {
		// Time.timeScale is global and outlives the scene, so the pause is lifted before loading.
		SetPause(false);
		if (Methods.IsAdsOn() && GlobalManager.IsCompleteTutorial()) {
			Loading.LoadNewScene("menu_banner");
		} else {
			Loading.LoadNewScene("menu");
		}
	}

	void TouchRestartHandler() {
		SetPause(false);
		// Static floor state outlives the scene, so it is reset before the level reloads.
		FloorManager.ResetStatic();
		Loading.LoadNewScene(SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// The continue buttons act only while the continue panel is on top, so a second tap cannot pay
	/// or continue twice.
	/// </summary>
	void TouchContinueTabletsHandler() {
		if (currentPanel == panelContinue) {
			// An exact balance is enough: cost 5 with 5 tablets leaves 0.
			if (GlobalManager.GetPlayerTablets() >= GameManager.CONTINUE_TABLETS_COST) {
				GlobalManager.ChangePlayerTablets(-GameManager.CONTINUE_TABLETS_COST);
				Methods.SendAnalyticsDataUseTablets("continue", GameManager.CONTINUE_TABLETS_COST);
				Continue();
			} else {
				ShowPanelError("tablets");
			}
		}
	}

	void TouchContinueAdvertisingHandler() {
		if (currentPanel == panelContinue) {
			// The wait panel takes currentPanel, so further continue taps do nothing until it
			// hides.
			ShowPanelWait("reward_ads");
			ads.CheckShowRewardedVideo();
		}
	}

	void TouchContinueCloseHandler() {
		if (currentPanel == panelContinue) {
			panelContinue.Hide();
			currentPanel = null;
			EventGameOver.Publish("close", null);
		}
	}

	void TouchBackToMenuHandler() {
		if (currentPanel == panelError) {
			panelError.Hide();
			// Back to the panel the error covered; errors never change mainPanel.
			currentPanel = mainPanel;
		}
	}

	void Continue() {
		panelContinue.Hide();
		currentPanel = null;
		mainPanel = null;
		EventGameContinue.Publish();
	}
}
