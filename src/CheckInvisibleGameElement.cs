using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Starts grid row reuse when border or cell-center colliders enter, except in scenes whose name
/// contains tutorial.
/// </summary>
public class CheckInvisibleGameElement : MonoBehaviour
{	
	private void OnTriggerEnter2D(Collider2D collider)
	{
		if (!SceneManager.GetActiveScene().name.Contains("tutorial"))
		{
			if (collider.name.Contains("border_h_left") && !collider.name.Contains("cell"))
			{
				GridManager.AddLastBorderPosition();
				EventAddBordersLine.Publish();
			}
			else if (collider.name.Contains("cell_center"))
			{
				// The last cell position drops one vertical tile height before publishing, so Cell
				// handlers read the new row position.
				CellManager.SetLastPosition(CellManager.GetLastPosition() - TileManager.GetTileSize("v").y);
				EventAddCellsLine.Publish();
			}
		}
	}
}
