/*
 * Raises the parameterless finish-block event to subscribers, or does nothing if there are none.
 */
using UnityEngine;

public class EventFinishBlock : MonoBehaviour {

	public static event Handler OnFinishBlockEvent;

	public delegate void Handler();

	public static void Publish() {
		if (OnFinishBlockEvent != null)
			OnFinishBlockEvent();
	}
}
