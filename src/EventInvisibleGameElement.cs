/*
 * Passes the element GameObject to every invisible-element subscriber. Publishing with no
 * subscribers does nothing.
 */
using UnityEngine;

public class EventInvisibleGameElement : MonoBehaviour {

	public static event Handler OnInvisibleGameElementEvent;

	public delegate void Handler(GameObject element);

	public static void Publish(GameObject element) {
		if (OnInvisibleGameElementEvent != null)
			OnInvisibleGameElementEvent(element);
	}
}
