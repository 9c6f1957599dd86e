/*
 * Loads menu_banner when both Methods.IsAdsOn and GlobalManager.IsCompleteTutorial return true,
 * and the plain menu scene otherwise.
 */
using Common;
using UnityEngine;

public class ButtonPlay : MonoBehaviour
{
	public void Click()
	{
		if (Methods.IsAdsOn() && GlobalManager.IsCompleteTutorial())
		{
			Loading.LoadNewScene("menu_banner");
		}
		else
		{
			Loading.LoadNewScene("menu");
		}
	}
}
