/*
 * UpdateState switches a skin button between three looks: a cost label when not enabled, a select
 * prompt when enabled, and a non-interactive checkmark when enabled and selected. Children are
 * taken by index, so the hierarchy must hold the cost object at 0, the state text at 1 and the
 * checkmark at 2.
 */
using Common;
using UnityEngine;
using UnityEngine.UI;

public class ButtonSkin : MonoBehaviour
{
	public int skin;

	private Text textCost;

	private Text textState;

	private Image buttonImage;

	private Button buttonButton;

	private GameObject objectCost;

	private GameObject objectCheckmark;

	private GameXmlParser gameXmlParser;

	private void Awake()
	{
		objectCost = transform.GetChild(0).gameObject;
		objectCheckmark = transform.GetChild(2).gameObject;
		textCost = objectCost.GetComponentInChildren<Text>();
		textState = transform.GetChild(1).GetComponent<Text>();
		buttonImage = GetComponent<Image>();
		buttonButton = GetComponent<Button>();
		// Needs a scene object named scripts with a GameXmlParser, or Awake throws.
		gameXmlParser = GameObject.Find("scripts").GetComponent<GameXmlParser>();
	}

	public void UpdateState(bool enable, bool selected)
	{
		if (enable)
		{
			objectCost.SetActive(false);
			if (selected)
			{
				objectCheckmark.SetActive(true);
				textState.gameObject.SetActive(false);
				buttonImage.enabled = false;
				buttonButton.interactable = false;
				return;
			}
			objectCheckmark.SetActive(false);
			textState.gameObject.SetActive(true);
			// A key string is written and GameXmlParser.UpdateText runs after it; the selected
			// branch returns early and never reaches that call.
			textState.text = "str_menu_custom_skin_select";
			buttonImage.enabled = true;
			buttonButton.interactable = true;
			gameXmlParser.UpdateText();
		}
		else
		{
			buttonImage.enabled = true;
			objectCost.SetActive(true);
			objectCheckmark.SetActive(false);
			textState.gameObject.SetActive(false);
			// This branch leaves buttonButton.interactable as it was and shows the cost for this
			// button's skin index.
			textCost.text = Methods.GetText(GlobalManager.GetTileSkinCost(skin));
		}
	}
}
