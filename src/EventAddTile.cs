/*
 * Forwards a tile count to OnAddTileEvent subscribers. Unlike the cat and tablet events, it
 * changes no GameManager total.
 */
using UnityEngine;

public class EventAddTile : MonoBehaviour {

	public static event Handler OnAddTileEvent;

	public delegate void Handler(int count);

	public static void Publish(int count) {
		if (OnAddTileEvent != null)
			OnAddTileEvent(count);
	}
}
