/*
 * Places a floor tile made of coefficient parts onto the grid. Outside tutorial scenes this runs
 * on every enable; in tutorial scenes it runs once in Start, after Awake has counted the floor
 * with FloorManager. SetStart spaces the parts and snaps the first part onto the cell(Clone) found
 * at its position. It then sizes the inner collider, has FloorInside report the centre cells, and
 * publishes the floor position with an empty error. If no cell is found, it publishes the floor
 * error instead.
 */
using System.ComponentModel.Design;
using System.Reflection.Emit;
using UnityEngine;
using Common;
using UnityEngine.SceneManagement;

/**
 * Тайл
 * состоит из нечентрального блока и FloorIncide
 */
public class Floor : MonoBehaviour {
	//количество блоков текущего тайла
	public int coefficient;
	// позиция
	private Vector3 startPosition;

	private FloorInside floorInside;

	void Awake()
		{
        if (SceneManager.GetActiveScene().name.Contains("tutorial"))
            FloorManager.AddCount();
		// The child right after the coefficient parts holds FloorInside, so children 0 to
		// coefficient-1 must be the parts.
		floorInside = transform.GetChild(coefficient).GetComponent<FloorInside>();
		gameObject.layer = 12;
		floorInside.gameObject.layer = 12;
	}

	void Start()
		{
		if (SceneManager.GetActiveScene().name.Contains("tutorial"))
        {
			startPosition = transform.position;
			SetStart();
		}
			
	}
	void OnEnable()
		{
		if (!SceneManager.GetActiveScene().name.Contains("tutorial"))
		{
			startPosition = transform.position;
			SetStart();
		}
	}
	private void SetStart()
		{
		SetFloorParts();
		Vector3 startChildPosition = transform.GetChild(0).transform.position; 
		Vector3 currentChildPosition = transform.GetChild(0).transform.localPosition;
		GameObject intersectObject = Common.Methods.GetIntersectObjectInCircle(startChildPosition, "cell(Clone)");
		if (intersectObject) {
			// Subtracting the first part's local offset makes that part, not the floor origin,
			// land on the cell; z keeps the floor's own depth.
			Vector3 cellPosition = intersectObject.transform.position - currentChildPosition;
			cellPosition.z = transform.position.z;
			transform.position = cellPosition;
			SetCollider();
			floorInside.SetCellsParams();
			EventSetFloorPosition.Publish(this.gameObject);
			EventSetError.Publish("");
		} else {
			EventSetError.Publish("floor");
		}
	}

	private void SetFloorParts()
		{
		Vector2 partsStartPoint = Vector2.zero;
		// Parts are centred on the floor: with coefficient 3 and tile width 1, they go at x -1, 0
		// and 1.
		partsStartPoint.x = -(coefficient -1) * TileManager.GetTileSize("h").x / 2;
		for (int i = 0; i < coefficient; i++) {
			transform.GetChild(i).localPosition = new Vector3(partsStartPoint.x + i * TileManager.GetTileSize("h").x, partsStartPoint.y, transform.GetChild(i).localPosition.z);
		}
	}

	private void SetCollider() {
		BoxCollider2D collider = transform.GetChild(coefficient).GetComponent<BoxCollider2D>();
		// The collider spans every part horizontally and one tile vertically.
		collider.size = new Vector2(TileManager.GetTileSize("h").x * coefficient, TileManager.GetTileSize("v").y);
	}

	void RecycleFunction()
		{
		this.Recycle();
    }

	public Vector3 GetDifferencePosition()
		{
		// Offset from the position recorded just before the last placement, so it includes the
		// snap onto the cell.
		return transform.position - startPosition;
		}
}
