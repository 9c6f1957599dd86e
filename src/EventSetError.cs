/*
 * Passes an error type string to all subscribers, and does nothing when none are registered.
 */
using UnityEngine;

public class EventSetError : MonoBehaviour {

	public static event Handler OnSetErrorEvent;

	public delegate void Handler(string type);

	public static void Publish(string type) {
		if (OnSetErrorEvent != null)
			OnSetErrorEvent(type);
	}
}
