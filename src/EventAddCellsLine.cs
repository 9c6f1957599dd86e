/*
 * Raises the parameterless add-cells-line event and does nothing when no subscriber is attached.
 */
using UnityEngine;

public class EventAddCellsLine : MonoBehaviour {

	public static event Handler OnAddCellsLineEvent;

	public delegate void Handler();

	public static void Publish() {
		if (OnAddCellsLineEvent != null)
			OnAddCellsLineEvent();
	}
}
