/*
 * Notifies subscribers that a cell's tile changed and passes that cell. Does nothing without
 * subscribers.
 */
using UnityEngine;

public class EventChangeTile : MonoBehaviour {

	public static event Handler OnChangeTileEvent;

	public delegate void Handler(Cell cell);

	public static void Publish(Cell cell) {
		if (OnChangeTileEvent != null)
			OnChangeTileEvent(cell);
	}
}
