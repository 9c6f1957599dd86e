/*
 * Passes the starting block's GameObject to every subscriber. Does nothing when none are attached.
 */
using UnityEngine;

public class EventStartBlock : MonoBehaviour {

	public static event Handler OnStartBlockEvent;

	public delegate void Handler(GameObject block);

	public static void Publish(GameObject block) {
		if (OnStartBlockEvent != null)
			OnStartBlockEvent(block);
	}
}
