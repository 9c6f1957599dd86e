/*
 * Logs the event name, then passes the floor Transform to every elements-continue subscriber. With
 * no subscribers, only the log happens.
 */
using UnityEngine;

public class EventSetElementsContinue : MonoBehaviour {

	public static event Handler OnSetElementsContinueEvent;

	public delegate void Handler(Transform floor);

	public static void Publish(Transform floor) {
		print ("OnSetElementsContinueEvent");
		if (OnSetElementsContinueEvent != null)
			OnSetElementsContinueEvent(floor);
	}
}
