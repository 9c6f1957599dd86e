/*
 * Passes an indicator position vector to all subscribers. Publishing with none registered does
 * nothing.
 */
using UnityEngine;

public class EventMoveIndicator : MonoBehaviour {

	public static event Handler OnMoveIndicatorEvent;

	public delegate void Handler(Vector2 position);

	public static void Publish(Vector2 position) {
		if (OnMoveIndicatorEvent != null)
			OnMoveIndicatorEvent(position);
	}
}
