/*
 * Passes a direction and its cell to show-arrow subscribers. This event is separate from
 * EventChangeArrowDirection.
 */
using UnityEngine;

public class EventShowArrowDirection : MonoBehaviour {

	public static event Handler OnShowArrowDirectionEvent;

	public delegate void Handler(Vector2 direction, Cell cell);

	public static void Publish(Vector2 direction, Cell cell) {
		if (OnShowArrowDirectionEvent != null)
			OnShowArrowDirectionEvent(direction, cell);
	}
}
