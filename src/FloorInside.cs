/*
 * Finds the cell_center objects inside this object's box collider and publishes that list through
 * EventSetFloorTiles.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;

/**
 * родитель-блок для TileCell - клеи тайла
 * определяет события, связанные с TileCell
 */
public class FloorInside : MonoBehaviour {
	
	public void SetCellsParams()  {
		Vector2[] points = GetColliderPoints();
		List<GameObject> centerCells = Common.Methods.GetIntersectObjects(points[0], points[1], "cell_center");
		EventSetFloorTiles.Publish(centerCells);
	}

	private Vector2[] GetColliderPoints()
		{
		Vector2 colliderSize = GetComponent<BoxCollider2D>().size;
        // The corners are the collider's lower-left and upper-right, placed around the transform
        // position; the collider offset is not added.
        Vector2 a = new Vector2(transform.position.x - colliderSize.x / 2, transform.position.y - colliderSize.y / 2);
        Vector2 b = new Vector2(transform.position.x + colliderSize.x / 2, transform.position.y + colliderSize.y / 2);
       Vector2[] vectors = new Vector2[] { a,b };
        return vectors;
    }
}
