/*
 * Raises the parameterless door-entry event, and publishing with no subscribers does nothing.
 */
using UnityEngine;

public class EventCharacterEnterDoor : MonoBehaviour {

	public static event Handler OnCharacterEnterDoorEvent;

	public delegate void Handler();

	public static void Publish() {
		if (OnCharacterEnterDoorEvent != null)
			OnCharacterEnterDoorEvent();
	}
}
