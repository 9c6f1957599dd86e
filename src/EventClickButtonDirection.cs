/*
 * Forwards the direction vector of a clicked direction button to all subscribers. Does nothing
 * when none are attached.
 */
using UnityEngine;

public class EventClickButtonDirection : MonoBehaviour {

	public static event Handler OnClickButtonDirectionEvent;

	public delegate void Handler(Vector2 direction);

	public static void Publish(Vector2 direction) {
		if (OnClickButtonDirectionEvent != null)
			OnClickButtonDirectionEvent(direction);
	}
}
