/*
 * Collects floor objects as each one reports in. Once the number collected equals FloorManager's
 * count, it raises the per-floor event for each floor in arrival order and then the character
 * event. After that it resets FloorManager's static state and marks start as complete, unless the
 * active scene is a tutorial. Reset clears the list and the flag.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class EventSetFloorPosition : MonoBehaviour {

	private static List<GameObject> floors;

	private static bool startComplete;

	public static event HandlerWithFloor OnSetFloorPositionEvent;

	public static event Handler OnSetFloorPositionCharacterEvent;

	public delegate void Handler();

	public delegate void HandlerWithFloor(GameObject gameObject);
	
	public static void Publish(GameObject gameObject) {
		if (floors == null) {
			floors = new List<GameObject>();
		}
		floors.Add(gameObject);
		// The batch fires only on an exact match: with a count of 3, it fires on the third call.
		if (floors.Count == FloorManager.GetCount()) {
			for (int i = 0; i < floors.Count; i++) {
				if (OnSetFloorPositionEvent != null) {
					OnSetFloorPositionEvent(floors[i]);
				}
			}
			if (OnSetFloorPositionCharacterEvent != null)
				OnSetFloorPositionCharacterEvent();
			FloorManager.ResetStatic();
			// Any scene whose name contains "tutorial" leaves startComplete false.
			if (!SceneManager.GetActiveScene().name.Contains ("tutorial")) {
				startComplete = true;
			}
		}
	}

	public static void Reset() {
		if (floors != null)
			floors.Clear ();
		startComplete = false;
	}

	public static bool IsStartComplete() {
		return startComplete;
	}
}
