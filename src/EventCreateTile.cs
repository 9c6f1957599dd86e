/*
 * Raises the tile-creation event with position, direction and cell, then the parameterless
 * animation event, so position handlers always run before animation handlers.
 */
using UnityEngine;

public class EventCreateTile : MonoBehaviour {

	public static event Handler OnCreateTileEvent;

	public static event Anim OnCreateTileEventAnim;

	public delegate void Anim();
	
	public delegate void Handler(Vector3 position, Vector2 direction, Cell cell);

	public static void Publish(Vector3 position, Vector2 direction, Cell cell) {
		if (OnCreateTileEvent != null)
			OnCreateTileEvent(position, direction, cell);
		if (OnCreateTileEventAnim != null)
			OnCreateTileEventAnim();
	}
}
