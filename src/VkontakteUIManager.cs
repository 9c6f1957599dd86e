/*
 * Runs the social-network screen of the "vk" scene. It shows the VKontakte or Facebook login
 * state, passes button events to the handlers on the "save" object, and moves through wait, error
 * and success panels as results arrive through the wait-hide event. The invite list is built from
 * GlobalManager.friendList into pooled buttons and cached across openings in static fields.
 * currentPanel and mainPanel form a one-level back stack, and going back with nothing open
 * restores the main scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class VkontakteUIManager : MonoBehaviour {

	private const int FRIENDS_COUNT = 20;
	/// <summary>
	/// These are static, so the built list and the profile it belongs to outlive the vk scene,
	/// which lets TouchVkInviteWindowHandler skip a fetch.
	/// </summary>
	private static bool generateInviteList = false;
	private static SocialProfile currentProfile;

	public UnityEngine.Canvas UI;
	public EventSystem eventSystem;

	public InterfacePanel panelInvite;
	public InterfacePanel panelWait;
	public InterfacePanel panelError;
	public InterfacePanel panelSucceess;
	public InterfacePanel panelLogin;
	public InterfacePanel panelChangeLogin;

	public GameObject current;
	public GameObject login;
	public GameObject buttonLogout;
	public GameObject buttonInvite;
	public GameObject buttonChange;
	public GameObject buttonChangeFacebook;
	public GameObject buttonChangeVkontakte;

	public GameObject buttonInviteVkontakte;
	public RectTransform inviteList;
	public RectTransform buttonList;

	public Text txtUser;
	public RawImage imgUser;

	private FBHandler fb;
	private VKHandler vk;
	private RewardsAds ads;

	private Text textWaiting;
	private Text textError;
	private Text textSucceess;

	private InterfacePanel currentPanel;
	private InterfacePanel mainPanel; // возвращение назад с дочерних экранов

	private GameXmlParser gameXmlParser;

	/// <summary>
	/// Maps a friend's numeric user id to that friend's index in friendList, which is also the
	/// child index of their button under inviteList.
	/// </summary>
	private static Dictionary<int, int> friends = new Dictionary<int, int>();
	private static Dictionary<string, int> lb;

	/// <summary>
	/// Holds the user id of the friend last sent an invite, or -1 when none is pending.
	/// </summary>
	private int currentFriend = -1;

	void Start()
	{
		SceneManager.SetActiveScene(SceneManager.GetSceneByName("vk"));

		fb = GameObject.Find("save").GetComponent<FBHandler>();
		vk = GameObject.Find("save").GetComponent<VKHandler>();
		ads = GameObject.Find("services").GetComponent<RewardsAds>();
		
		// The waiting and error panels take their second Text and the success panel its first, so
		// each hierarchy must keep that order.
		textWaiting = panelWait.GetComponentsInChildren<Text>()[1];
		textError = panelError.GetComponentsInChildren<Text>()[1];
		textSucceess = panelSucceess.GetComponentsInChildren<Text>()[0];

		gameXmlParser = GetComponent<GameXmlParser>();

		UpdateButtons();

		ads.HideBanner();

		// The drag threshold grows with canvas scale; for example, a scale factor of 2 gives 50
		// pixels.
		eventSystem.pixelDragThreshold = (int) (25*UI.scaleFactor);

		ObjectPoolExtensions.CreatePool(buttonInviteVkontakte, FRIENDS_COUNT);
	}
	
	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			TouchBackToMenuHandler();
		}
	}

	void OnEnable()
	{
		EventTouchButton.handlerBackToMenu += TouchBackToMenuHandler;
		EventTouchButton.handlerLogout += TouchLogoutHandler;
		EventTouchButton.handlerVkCommunity += TouchVkCommunityHandler;
		EventTouchButton.handlerVkGames += TouchVkGamesHandler; 
		EventTouchButton.handlerVkInvite += TouchVkInviteHandler; 
		EventTouchButton.handlerVkInviteWindow += TouchVkInviteWindowHandler;
		EventTouchButton.handlerLogin += TouchLoginHandler; 
		EventTouchButton.handlerFacebook += TouchFacebookHandler; 
		EventTouchButton.handlerVkontakte += TouchVkontakteHandler; 
		EventTouchButton.handlerChangeFacebook += TouchChangeFacebookHandler;
		EventTouchButton.handlerChangeVkontakte += TouchChangeVkontakteHandler;

		EventCompleteLoadingPictures.OnCompleteLoadingFriendPictures += CompleteLoadingFriendsPicturesHandler;
		EventCompleteLoadingPictures.OnCompleteLoadingProfilePicture += CompleteLoadingProfilePictureHandler;

		EventHideInterfacePanel.handlerWait += HidePanelWaitHandler;

		EventInviteFriend.OnInviteFriendEvent += InviteFriendHandler;
	}
	
	void OnDisable()
	{
		EventTouchButton.handlerBackToMenu -= TouchBackToMenuHandler;
		EventTouchButton.handlerLogout -= TouchLogoutHandler;
		EventTouchButton.handlerVkCommunity -= TouchVkCommunityHandler;
		EventTouchButton.handlerVkGames -= TouchVkGamesHandler; 
		EventTouchButton.handlerVkInvite -= TouchVkInviteHandler; 
		EventTouchButton.handlerVkInviteWindow -= TouchVkInviteWindowHandler;
		EventTouchButton.handlerLogin -= TouchLoginHandler; 
		EventTouchButton.handlerFacebook -= TouchFacebookHandler; 
		EventTouchButton.handlerVkontakte -= TouchVkontakteHandler; 
		EventTouchButton.handlerChangeFacebook -= TouchChangeFacebookHandler;
		EventTouchButton.handlerChangeVkontakte -= TouchChangeVkontakteHandler;

		EventCompleteLoadingPictures.OnCompleteLoadingFriendPictures -= CompleteLoadingFriendsPicturesHandler;
		EventCompleteLoadingPictures.OnCompleteLoadingProfilePicture -= CompleteLoadingProfilePictureHandler;

		EventHideInterfacePanel.handlerWait -= HidePanelWaitHandler;

		EventInviteFriend.OnInviteFriendEvent -= InviteFriendHandler;
	}

	/// <summary>
	/// The picture is null until the profile picture has loaded, and this runs again when that load
	/// completes.
	/// </summary>
	void UpdateUser()
	{
		if(GlobalManager.IsLoginOn())
		{
			txtUser.text = GlobalManager.currentProfile.firstName + " " + GlobalManager.currentProfile.lastName;
			imgUser.texture = GlobalManager.currentProfile.texPic;
		}
		else
		{
			txtUser.text = string.Empty;
			imgUser.texture = null;
		}
	}

	void UpdateButtons()
	{
		// There are three layouts. A VKontakte login shows the current-user block and invite
		// button and requests profile info, a Facebook login hides both, and no login shows the
		// login block. A login name that matches neither network leaves everything as it was.
		if(GlobalManager.IsLoginOn()) {
			if(GlobalManager.GetCurrentLogin().Contains("vkontakte")) {
				current.SetActive(true);
				
				login.SetActive(false);
				
				buttonLogout.SetActive(true);
				buttonInvite.SetActive(true);
				
				buttonChange.SetActive(true);
				
				buttonList.anchoredPosition = new Vector2(buttonList.anchoredPosition.x, 0);

				vk.GetProfileInfo();
			}
			else if(GlobalManager.GetCurrentLogin().Contains("facebook")) {
				current.SetActive(false);
				
				login.SetActive(false);
				
				buttonLogout.SetActive(true);
				buttonInvite.SetActive(false);
				
				buttonChange.SetActive(true);
				
				buttonList.anchoredPosition = new Vector2(buttonList.anchoredPosition.x, 35.2f);
			}
		}
		else {
			UpdateUser();
			
			current.SetActive(false);
			
			login.SetActive(true);
			
			buttonLogout.SetActive(false);
			buttonInvite.SetActive(false);
			
			buttonChange.SetActive(false);
			
			buttonList.anchoredPosition = new Vector2(buttonList.anchoredPosition.x, 28.2f);
		}
	}

	/// <summary>
	/// Saves the open panel as mainPanel so back returns to it, then sets a key such as
	/// str_menu_waiting_invitelist, or str_menu_waiting_vkcommunity_game when type_invite is given,
	/// before UpdateText runs.
	/// </summary>
	void ShowPanelWait(string type, string type_invite){
		mainPanel = currentPanel;

		if(type_invite == string.Empty)
		{
			textWaiting.text = "str_menu_waiting_" + type;
		}
		else
		{
			textWaiting.text = "str_menu_waiting_" + type + "_" + type_invite;
		}
		
		gameXmlParser.UpdateText();

		panelWait.Show();

		currentPanel = panelWait;
	}

	void ShowPanelError(string type)
	{
		mainPanel = currentPanel;

		textError.text = "str_menu_error_" + type;

		gameXmlParser.UpdateText();

		panelError.Show();

		currentPanel = panelError;
	}

	void ShowPanelSucceess(string type)
	{
		mainPanel = currentPanel;
		
		// For example, vkcommunity_game gives str_menu_vkcommunity_game_good.
		textSucceess.text = "str_menu_" + type + "_good";
		
		gameXmlParser.UpdateText();
		
		panelSucceess.Show();

		currentPanel = panelSucceess;
	}

	/// <summary>
	/// currentPanel is cleared first, so a following success or error panel saves null as mainPanel
	/// and back simply closes it. On success, a type with no case only hides the wait panel.
	/// </summary>
	void HidePanelWaitHandler(string type, bool succeess)
	{
		textWaiting.text = string.Empty;
		
		gameXmlParser.UpdateText();
		
		panelWait.Hide();

		currentPanel = null;

		if(succeess)
		{
			switch(type)
			{
			case "invitelist":
				// The scrollbar is set back to 1 each time the list opens, and recording the
				// profile lets a later opening reuse this list.
				GameObject.Find("UI_panel_vk_invite_scrollbar").GetComponent<Scrollbar>().value = 1;
				panelInvite.Show();
				currentPanel = panelInvite;
				generateInviteList = true;
				currentProfile = GlobalManager.currentProfile;
				break;
			
			case "vkcommunity_vk":
				ShowPanelSucceess(type);
				break;
			
			case "vkcommunity_game":
				ShowPanelSucceess(type);
				break;
			
			case "auth_fb":
				UpdateButtons();
				Common.Methods.AnalyticsConnectingSocialNetwork("fb");
				break;
			
			case "auth_vk":
				UpdateButtons();
				vk.GetProfileInfo();
				Common.Methods.AnalyticsConnectingSocialNetwork("vk");
				break;
			}
		}
		else
		{
			ShowPanelError(type);
		}
	}

	void CloseVk() 
	{
		// The main scene is made active before the vk scene goes. UnloadScene is started by name,
		// so that method name must stay as it is.
		SceneManager.SetActiveScene(GlobalManager.GetMainScene());
		EventHideInterfacePanel.Publish(Interface.Panels.Wait, "vkwindow", true);
		StartCoroutine("UnloadScene");
	}

	IEnumerator UnloadScene()
	{
		// Waits briefly before unloading. The banner hidden in Start comes back only when ads are
		// on and the tutorial is complete.
		yield return new WaitForSeconds (0.01f);
	
		SceneManager.UnloadScene("vk");

		EventHideInterfacePanel.Publish(Interface.Panels.Wait, "vkwindow", true);

		if(Common.Methods.IsAdsOn() && GlobalManager.IsCompleteTutorial())
		{
			ads.ShowBanner();
		}
	}

	void CompleteLoadingFriendsPicturesHandler()
	{
		// Buttons are found by a 1-based name, so friend 0 uses
		// UI_panel_vk_invite_content_button_invite_1 and a reopened list finds the buttons it made
		// before.
		int countFrineds = GlobalManager.friendList.GetLength(0);
		
		Debug.Log ("count friendList = " + countFrineds);
		
		for(int i = 0; i < countFrineds; i++) {

			Transform existing = inviteList.FindChild("UI_panel_vk_invite_content_button_invite_" + (i + 1));
			GameObject button = existing ? existing.gameObject : null;
			if(!existing)
			{
				button = ObjectPoolExtensions.Spawn(buttonInviteVkontakte);
				
				button.name = "UI_panel_vk_invite_content_button_invite_" + (i + 1);
				// Setting the parent appends the button as the last child, which keeps child order
				// equal to list index for InviteFriendHandler.
				button.GetComponent<RectTransform>().parent = inviteList.GetComponent<RectTransform>();
				button.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
			}
			else if(currentProfile.userId == GlobalManager.currentProfile.userId)
			{
				// The same profile's buttons are kept as they are, hidden ones included.
				continue;
			}
			else
			{
				// A button left from another profile's list shows this list's friend.
				button.SetActive(true);
			}
			
			Debug.Log(GlobalManager.friendList[i].userId);
			
			// The user id must be numeric text, because Convert.ToInt32 throws on anything else.
			int number = System.Convert.ToInt32(GlobalManager.friendList[i].userId);
			
			button.GetComponent<InterfaceButton>().parameter = number;

			RawImage raw = button.GetComponentInChildren<RawImage>();
			raw.texture = GlobalManager.friendList[i].texPic;

			Text txt = button.GetComponentInChildren<Text>();
			txt.text = GlobalManager.friendList[i].firstName + " " + GlobalManager.friendList[i].lastName;

			// The index in the current list is kept.
			friends[number] = i;
		}
		// Buttons left from a longer list of another profile are hidden.
		for(int i = countFrineds; i < inviteList.childCount; i++)
		{
			inviteList.GetChild(i).gameObject.SetActive(false);
		}
		
		// Ends the wait with success for invitelist, even when the friend list is empty.
		EventHideInterfacePanel.Publish(Interface.Panels.Wait, "invitelist", true);
	}

	private void CompleteLoadingProfilePictureHandler()
	{
		UpdateUser();
	}

	void TouchBackToMenuHandler()
	{
		// если экран вызван из окна что то-то произошло то возвращаемся назад
		if(currentPanel)
		{
			currentPanel.Hide();

			// Back goes only one level: after a return to mainPanel it is cleared, so the next
			// back hides that panel and the one after that closes the screen.
			if (mainPanel) 
			{
				currentPanel = mainPanel;

				mainPanel = null;
			}
			else
			{
				currentPanel = null;
			}
		}
		else
		{
			CloseVk();
		}
	}

	void TouchVkCommunityHandler()
	{
		// With a VKontakte login, the screen waits on joining the given group; a Facebook login,
		// or no login, opens the login-change panel instead.
		if(GlobalManager.IsLoginOn())
		{
			if(GlobalManager.GetCurrentLogin().Contains("vkontakte"))
			{
				ShowPanelWait("vkcommunity", "game");

				vk.VKGroupJoin("117890607", "game");
			}
			else if(GlobalManager.GetCurrentLogin().Contains("facebook"))
			{
				TouchLoginHandler();
			}
		}
		else
		{
			TouchLoginHandler();
		}
	}

	void TouchVkGamesHandler()
	{
		if(GlobalManager.IsLoginOn())
		{
			if(GlobalManager.GetCurrentLogin().Contains("vkontakte"))
			{
				ShowPanelWait("vkcommunity", "vk");

				vk.VKGroupJoin("78616012", "vk");
			}
			else if(GlobalManager.GetCurrentLogin().Contains("facebook"))
			{
				TouchLoginHandler();
			}
		}
		else
		{
			TouchLoginHandler();
		}
	}

	/// <summary>
	/// index is the friend's numeric user id from the button parameter. The invite carries the
	/// user's name, the invite row and the game name, joined by spaces.
	/// </summary>
	void TouchVkInviteHandler(int index)
	{
		string gameString = gameXmlParser.GetRowText("str_menu_invite_vk");
		string name = GlobalManager.currentProfile.firstName + " " + GlobalManager.currentProfile.lastName;
		string gameName = gameXmlParser.GetRowText("str_game_name");

		string text = name + " " + gameString + " " + gameName;

		vk.VKSInviteSendRequest(index.ToString(), text);

		currentFriend = index;
	}

	void TouchLogoutHandler()
	{
		if(vk.IsLogin()) {
			vk.LogOut();
		}
		else if(fb.IsLogin()) {
			fb.LogOut();
		}

		// ждем пока произойдет выход
		Invoke("UpdateButtons", 0.5f);
	}

	/// <summary>
	/// When online, a list built for the same profile is rebuilt from the cached friendList and
	/// every other case fetches it again. When offline, any built list is reused, even one from
	/// another profile, and with no list the wait ends as a failure for host.
	/// </summary>
	void TouchVkInviteWindowHandler()
	{
		ShowPanelWait("invitelist", string.Empty);

		if(Common.Methods.IsNetworkAvailable())
		{
			if(!generateInviteList)
			{
				vk.GetInviteList();
			}
			else if(currentProfile.userId == GlobalManager.currentProfile.userId)
			{
				CompleteLoadingFriendsPicturesHandler();
			}
			else
			{
				vk.GetInviteList();
			}
		}
		else
		{
			if(generateInviteList)
			{
				CompleteLoadingFriendsPicturesHandler();
			}
			else
			{
				EventHideInterfacePanel.Publish(Interface.Panels.Wait, "host", false);
			}
		}
	}

	void TouchLoginHandler()
	{
		// Offers a switch to the network not in use. With no login it offers VKontakte, and a
		// login with an empty name does nothing.
		if(GlobalManager.IsLoginOn())
		{
			if(GlobalManager.GetCurrentLogin() != string.Empty)
			{
				panelChangeLogin.Show();
				currentPanel = panelChangeLogin;

				if(GlobalManager.GetCurrentLogin() == "facebook")
				{
					buttonChangeVkontakte.SetActive(true);
					buttonChangeFacebook.SetActive(false);
				}
				else if(GlobalManager.GetCurrentLogin() == "vkontakte")
				{
					buttonChangeVkontakte.SetActive(false);
					buttonChangeFacebook.SetActive(true);
				}
			}
		}
		else
		{
			panelChangeLogin.Show();
			currentPanel = panelChangeLogin;
			buttonChangeVkontakte.SetActive(true);
			buttonChangeFacebook.SetActive(false);
		}
	}
	
	void TouchFacebookHandler()
	{
		if (currentPanel == panelLogin) {
			panelLogin.Hide();
		}

		// currentPanel is set back to mainPanel before ShowPanelWait, so the saved back target is
		// kept instead of being replaced by the login panel.
		currentPanel = mainPanel;

		ShowPanelWait("auth_fb", string.Empty);
		
		fb.CallFBLogin();
	}

	void TouchVkontakteHandler()
	{
		if(currentPanel == panelLogin) {
			panelLogin.Hide();
		}

		currentPanel = mainPanel;

		ShowPanelWait("auth_vk", string.Empty);

		vk.LoginManual();
	}

	void TouchChangeFacebookHandler()
	{
		// The VKontakte session is closed before the Facebook login starts. UpdateButtons runs
		// after 0.5 seconds, as well as when the auth result ends the wait.
		if(vk.IsLogin()) {
			vk.LogOut();
		}

		panelChangeLogin.Hide();

		currentPanel = mainPanel;

		ShowPanelWait("auth_fb", string.Empty);
		
		fb.CallFBLogin();

		Invoke("UpdateButtons", 0.5f);
	}

	void TouchChangeVkontakteHandler()
	{
		if(fb.IsLogin()) {
			fb.LogOut();
		}

		panelChangeLogin.Hide();

		currentPanel = mainPanel;
			
		ShowPanelWait("auth_vk", string.Empty);

		vk.LoginManual();

		Invoke("UpdateButtons", 0.5f);
	}

	private void InviteFriendHandler()
	{
		// Hides the button at the invited friend's list index, which is the right button only
		// while child order follows friendList, then clears the pending friend.
		if(currentFriend != -1)
		{
			inviteList.GetChild(friends[currentFriend]).gameObject.SetActive(false);
			currentFriend = -1;
		}
	}
}
