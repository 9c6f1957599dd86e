/*
 * Logs the event name, then raises the parameterless character-continue event. The log appears
 * even without subscribers.
 */
using UnityEngine;

public class EventSetCharacterContinue : MonoBehaviour {

	public static event Handler OnSetCharacterContinueEvent;

	public delegate void Handler();

	public static void Publish() {
		print ("OnSetCharacterContinueEvent");
		if (OnSetCharacterContinueEvent != null)
			OnSetCharacterContinueEvent();
	}
}
