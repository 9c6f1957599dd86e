/*
 * Raises the parameterless invisible-character event to all subscribers, and does nothing when
 * none are attached.
 */
using UnityEngine;

public class EventInvisibleCharacter : MonoBehaviour {

	public static event Handler OnInvisibleCharacterEvent;

	public delegate void Handler();

	public static void Publish() {
		if (OnInvisibleCharacterEvent != null)
			OnInvisibleCharacterEvent();
	}
}
