/*
 * Passes a list of cell GameObjects to subscribers, and every handler receives the same list
 * reference.
 */
using UnityEngine;
using System.Collections.Generic;

public class EventSetFloorTiles : MonoBehaviour {

	public static event Handler OnSetFloorTilesEvent;

	public delegate void Handler(List<GameObject> cells);

	public static void Publish(List<GameObject> cells) {
		if (OnSetFloorTilesEvent != null)
			OnSetFloorTilesEvent(cells);
	}
}
