/*
 * Passes the GameObject involved in a character death to each subscriber. Nothing happens when
 * none are registered.
 */
using UnityEngine;

public class EventCharacterDeath : MonoBehaviour {

	public static event Handler OnCharacterDeathEvent;

	public delegate void Handler(GameObject currentObject);

	public static void Publish(GameObject currentObject) {
		if (OnCharacterDeathEvent != null)
			OnCharacterDeathEvent(currentObject);
	}
}
