/*
 * Raises the parameterless finish-tutorial entry event, and publishing with no subscribers does
 * nothing.
 */
using UnityEngine;

public class EventEnterFinishTutorial : MonoBehaviour {

	public static event Handler OnEnterFinishTutorialEvent;

	public delegate void Handler();

	public static void Publish() {
		if (OnEnterFinishTutorialEvent != null)
			OnEnterFinishTutorialEvent();
	}
}
