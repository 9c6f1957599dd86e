/*
 * Raises the parameterless hide-tutorial event, or does nothing when no subscriber is attached.
 */
using UnityEngine;

public class EventHideTutorial : MonoBehaviour {

	public static event Handler OnHideTutorialEvent;

	public delegate void Handler();

	public static void Publish() {
		if (OnHideTutorialEvent != null)
			OnHideTutorialEvent();
	}
}
