/*
 * Shows one numbered tutorial hint at a time while pausing the game, and records each hint as seen
 * when it is hidden. Events subscribed in OnEnable drive Show and Hide, and hint 1 leads straight
 * into hint 2.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour {

	private bool showTutorial;
	
	public CanvasGroup panelTutorial;
	private Text txtTutorial;

	private int currentNumber;

	private TutorialLevel tutorialLevel;
	private GameXmlParser gameXmlParser;

	void Awake()
	{
		txtTutorial = panelTutorial.GetComponentInChildren<Text>();
		tutorialLevel = GetComponent<TutorialLevel>();
		gameXmlParser = GetComponent<GameXmlParser>();
	}

	void OnEnable()
	{
		EventShowTutorial.OnShowTutorialEvent += Show;
		EventHideTutorial.OnHideTutorialEvent += Hide;
	}
	
	void OnDisable()
	{
		EventShowTutorial.OnShowTutorialEvent -= Show;
		EventHideTutorial.OnHideTutorialEvent -= Hide;
	}

	void Show(int number)
	{
		// A hint already on screen, or one already recorded as seen, is ignored, so repeated
		// events neither stack nor replay it.
		if(!showTutorial && !GlobalManager.IsShowTutorial(number))
		{
			showTutorial = true;

			currentNumber = number;
			
			Common.Methods.CanvasGroupShow(panelTutorial);
			
			Time.timeScale = 0;
			
			txtTutorial.text = "str_tutorial_" + number;
			
			gameXmlParser.UpdateText();

			DevToDev.Analytics.Tutorial(number + 3);
		}
	}
	
	public void Hide()
	{
		showTutorial = false;

		GlobalManager.SetShowTutorial(currentNumber);

		// Hint 1 opens hint 2 at once, so time stays paused and the panel stays up.
		if(currentNumber == 1)
		{
			Show(2);
		}
		else
		{
			Time.timeScale = 1;

			txtTutorial.text = string.Empty;
			
			Common.Methods.CanvasGroupHide(panelTutorial);
		}
		
		tutorialLevel.CheckCompleteTutorial();
	}
}
