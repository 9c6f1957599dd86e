/*
 * Raises the parameterless reload-block event, or does nothing when no subscriber exists.
 */
using UnityEngine;

public class EventReloadBlock : MonoBehaviour {

	public static event Handler OnReloadBlockEvent;

	public delegate void Handler();

	public static void Publish() {
		if (OnReloadBlockEvent != null)
			OnReloadBlockEvent();
	}
}
