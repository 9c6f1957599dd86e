/*
 * Logs the event name, then raises the reset-cells event if anyone subscribes.
 */
using UnityEngine;

public class EventResetCells : MonoBehaviour {

	public static event Handler OnResetCellsEvent;

	public delegate void Handler();

	public static void Publish() {
		print ("OnResetCellsEvent");
		if (OnResetCellsEvent != null)
			OnResetCellsEvent();
	}
}
