/*
 * Raises the parameterless fall event to all subscribers and does nothing when none are
 * registered.
 */
using UnityEngine;

public class EventCharacterFall : MonoBehaviour {

	public static event Handler OnCharacterFallEvent;

	public delegate void Handler();

	public static void Publish() {
		if (OnCharacterFallEvent != null)
			OnCharacterFallEvent();
	}
}
