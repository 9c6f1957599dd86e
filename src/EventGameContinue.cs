/*
 * Logs a line, then raises the continue event. The log prints even when nobody subscribes.
 */
using UnityEngine;

public class EventGameContinue : MonoBehaviour {

	public static event Handler OnGameContinueEvent;

	public delegate void Handler();

	public static void Publish() {
		print ("EventGameContinue Publish");
		if (OnGameContinueEvent != null)
			OnGameContinueEvent();
	}
}
