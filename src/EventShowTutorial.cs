/*
 * Forwards the tutorial index to subscribers only while GlobalManager reports that the tutorial is
 * not complete.
 */
using UnityEngine;

public class EventShowTutorial : MonoBehaviour {

	public static event Handler OnShowTutorialEvent;

	public delegate void Handler(int index);

	public static void Publish(int index) {
		if (!GlobalManager.IsCompleteTutorial() && OnShowTutorialEvent != null)
			OnShowTutorialEvent(index);
	}
}
