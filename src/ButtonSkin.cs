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

	/// <summary>
	/// The child order is required: 0 cost, 1 state text, 2 checkmark.
	/// </summary>
	private void Awake()
	{
		objectCost = base.transform.GetChild(0).gameObject;
		objectCheckmark = base.transform.GetChild(2).gameObject;
		textCost = objectCost.GetComponentInChildren<Text>();
		textState = base.transform.GetChild(1).GetComponent<Text>();
		buttonImage = GetComponent<Image>();
		buttonButton = GetComponent<Button>();
		gameXmlParser = GameObject.Find("scripts").GetComponent<GameXmlParser>();
	}

	public void UpdateState(bool enable, bool selected)
	{
		if (enable)
		{
			objectCost.SetActive(value: false);
			// The selected skin shows only a checkmark and the button cannot be clicked.
			if (selected)
			{
				objectCheckmark.SetActive(value: true);
				textState.gameObject.SetActive(value: false);
				buttonImage.enabled = false;
				buttonButton.interactable = false;
				return;
			}
			objectCheckmark.SetActive(value: false);
			textState.gameObject.SetActive(value: true);
			// The text is a key; UpdateText then swaps it for the localized string.
			textState.text = "str_menu_custom_skin_select";
			buttonImage.enabled = true;
			buttonButton.interactable = true;
			gameXmlParser.UpdateText();
		}
		else
		{
			buttonImage.enabled = true;
			objectCost.SetActive(value: true);
			objectCheckmark.SetActive(value: false);
			textState.gameObject.SetActive(value: false);
			// A locked skin shows its cost and no state text.
			textCost.text = Methods.GetText(GlobalManager.GetTileSkinCost(skin));
		}
	}
}
