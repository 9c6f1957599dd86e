/*
 * Computes collider sizes and offsets for floor pieces from tile dimensions, keyed by a type
 * string and a coefficient; any type not listed yields a zero vector.
 */
using UnityEngine;
using System.Collections.Generic;

public class FloorCollider : MonoBehaviour
{
	static private Dictionary<string,int> conditionRecord;
	static private Dictionary<string, int> fridgeRecord;

	public static Vector2 GetSize(string type, int coefficient)
	{
		Vector2 size = new Vector2();

		switch(type)
		{
		case "drawing_v":
			// Spans the coefficient plus two tiles, e.g. coefficient 3 with a horizontal tile
			// width of 1 gives width 5.
			size.x = TileManager.GetTileSize("h").x * (coefficient + 2);
            size.y = TileManager.GetTileSize("v").y * 3;
            break;
        case "drawing_h_1":
			size.x = TileManager.GetTileSize("h").x;
            size.y = TileManager.GetTileSize("v").y;
            break;
        case "drawing_h_2":
			size.x = TileManager.GetTileSize("h").x;
            size.y = TileManager.GetTileSize("v").y;
            break;
        case "inside":
			size.x = TileManager.GetTileSize("h").x * coefficient;
            size.y = TileManager.GetTileSize("v").y;
            break;
        }

		return size;
	}

	public static Vector2 GetOffset(string type, int coefficient)
	{
		Vector2 pos = new Vector2();

		switch(type)
		{

		case "drawing_h_1":
			// Places the piece half of (coefficient + 1) tiles left of centre, e.g. coefficient 3
			// and tile width 1 gives x = -2; drawing_h_2 mirrors this to +2.
			pos.x = -(coefficient + 1) * TileManager.GetTileSize("h").x / 2;
			pos.y = 0;
			break;
		case "drawing_h_2":
			pos.x = (coefficient + 1) * TileManager.GetTileSize("h").x / 2;
			pos.y = 0;
			break;
		}

		return pos;
	}
}
