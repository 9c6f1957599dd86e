/*
 * Checks connectivity on load and shows an error panel when offline. Awake also reports tutorial
 * step 2 to analytics. Escape and the back-to-menu button both quit the application.
 */
using UnityEngine;
using UnityEngine.UI;

using Common;

public class ScreensaverUIManager : MonoBehaviour {
	public InterfacePanel panelError = null;
	Text textError = null;
	GameXmlParser gameXmlParser = null;
	
	// Use this for initialization
	void Awake() {
		// Index [1] takes the second Text found, counting the panel itself, so the panel must hold
		// at least two.
		textError = panelError.GetComponentsInChildren<Text> () [1];
		gameXmlParser = GetComponent<GameXmlParser>();
		
		DevToDev.Analytics.Tutorial (2);	
		
		CheckNetworkEnable ();
	}

	void Update() {
		if (Input.GetKeyDown (KeyCode.Escape))
			TouchBackToMenuHandler ();
	}

	void OnEnable() {
		EventTouchButton.handlerBackToMenu += TouchBackToMenuHandler;
	}
	
	void OnDisable() {
		EventTouchButton.handlerBackToMenu -= TouchBackToMenuHandler;
	}

	void CheckNetworkEnable() {
		if(!Common.Methods.IsNetworkAvailable ()) {
			ShowPanelError ("connect");
		}
	}
	
	void ShowPanelError(string type) {
		textError.text = "str_menu_error_" + type;
		gameXmlParser.UpdateText ();
		
		panelError.Show();
	}
	
	void TouchBackToMenuHandler() {
		Application.Quit ();	
	}
}
