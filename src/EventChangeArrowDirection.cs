/*
 * Passes a new arrow direction and its cell to every subscriber, and does nothing when there are
 * no subscribers.
 */
using UnityEngine;

public class EventChangeArrowDirection : MonoBehaviour {

	public static event Handler OnChangeArrowDirectionEvent;

	public delegate void Handler(Vector2 direction, Cell cell);

	public static void Publish(Vector2 direction, Cell cell) {
		if (OnChangeArrowDirectionEvent != null)
			OnChangeArrowDirectionEvent(direction, cell);
	}
}
