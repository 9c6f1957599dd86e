/*
 * Tells subscribers to hide the arrow for the given cell. Nothing happens when none are
 * registered.
 */
using UnityEngine;

public class EventHideArrow : MonoBehaviour {

	public static event Handler OnHideArrowDirectionEvent;

	public delegate void Handler(Cell cell);

	public static void Publish(Cell cell) {
		if (OnHideArrowDirectionEvent != null)
			OnHideArrowDirectionEvent(cell);
	}
}
