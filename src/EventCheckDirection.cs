/*
 * Passes the current cell object and then the character to direction-check subscribers. With no
 * subscribers, the call does nothing.
 */
using UnityEngine;

public class EventCheckDirection : MonoBehaviour {

	public static event Handler OnCheckDirectionEvent;

	public delegate void Handler(GameObject currentCell, GameObject character);

	public static void Publish(GameObject currentCell, GameObject character) {
		if (OnCheckDirectionEvent != null)
			OnCheckDirectionEvent(currentCell, character);
	}
}
