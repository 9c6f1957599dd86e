/*
 * Raises the parameterless tile-skin event to all subscribers, or does nothing if none are
 * attached.
 */
using UnityEngine;

public class EventChangeTileSkin : MonoBehaviour {

	public static event Handler OnChangeTileSkinEvent;

	public delegate void Handler();

	public static void Publish() {
		if (OnChangeTileSkinEvent != null)
			OnChangeTileSkinEvent();
	}
}
