/*
 * Models one grid cell that holds a tile and an arrow direction and is reused as the grid scrolls.
 * Each add-cells-line event lowers the row index number[0]; the cell at row 0 drops its tile,
 * clears its arrow and moves to the last cell position with the last row number. The reset event
 * clears the arrow and recycles cloned tiles. Arrows are shown through triggers on a child
 * Animator.
 */
using UnityEngine;

public class Cell : MonoBehaviour
{
	private const float COLLIDER_OFFSET = 0.1f;

	public int[] number = new int[2];
	public Tile tile;
	public Vector2 direction = Vector2.zero;

	private bool showArrow;

	private Animator animator;

	private BoxCollider2D collider;

	

	public void SetNumber(int[] value)
	{
		number = value;
	}

	public void SetTile(Tile value)
	{
		tile = value;
	}
	
	public Tile GetTile()
	{
		return tile;
	}

	public int[] GetNumber()
	{
		return number;
	}

	public void SetDirection(Vector2 value)
	{
		direction = value;
	}

	public Vector2 GetDirection()
	{
		return direction;
	}



	private void OnEnable()
	{
		collider = GetComponent<BoxCollider2D>();
		// The collider is 0.1 smaller than the horizontal tile size on each axis; a 1.0 by 0.5
		// tile gives 0.9 by 0.4.
		collider.size = TileManager.GetTileSize("h") - new Vector2(COLLIDER_OFFSET, COLLIDER_OFFSET); 
		
		animator = GetComponentInChildren<Animator>();
		animator.enabled = false;

		EventAddCellsLine.OnAddCellsLineEvent += AddCellsLineHandler;
		EventResetCells.OnResetCellsEvent += GameContinueReset;
	}
	
	private void OnDisable()
	{
		EventAddCellsLine.OnAddCellsLineEvent -= AddCellsLineHandler;
		EventResetCells.OnResetCellsEvent -= GameContinueReset;
	}



	private void AddCellsLineHandler()
	{
		if (number[0] > 0)
		{
			number[0]--;
		}
		else
		{
			if (tile != null)
			{
				// Only tiles with the "(Clone)" suffix given to instantiated copies are recycled;
				// the reference is dropped either way.
				if(tile.gameObject.name.Contains("(Clone)"))
				{
					tile.gameObject.Recycle();
				}

				tile = null;
			}
			collider.enabled = false;
			
			transform.position = new Vector3(transform.position.x, CellManager.GetLastPosition(), transform.position.z);
			number[0] = CellManager.GetLastNumber();


			// HideArrow also zeroes the direction, so both branches leave no direction; only a
			// shown arrow gets the reset trigger.
			if (isShowedArrow())
			{
				HideArrow();
			}
			else
			{
				SetDirection(Vector2.zero);
			}

			collider.enabled = true;
		}
	}
	
	private void GameContinueReset()
	{
		if (isShowedArrow())
		{
				HideArrow();
		}
		else
		{
			SetDirection(Vector2.zero);
		}
		
		if (tile != null)
		{
			// Here a tile without the suffix stays assigned to the cell.
			if (tile.gameObject.name.Contains("(Clone)"))
			{
				tile.gameObject.Recycle();
				tile = null;
			}
		}
	}





	public bool isShowedArrow()
	{
		return showArrow;
	}

	public bool HasDirection()
	{
		if (direction == Vector2.zero)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	private void SetAnimator(Vector2 direction)
	{
		animator.enabled = true;
		
		// Any other direction, up included, enables the animator without setting a trigger.
		if (direction == Vector2.down)
		{
			animator.SetTrigger("down");
		}
		else if (direction == Vector2.right)
		{
			animator.SetTrigger("right");
		}
		else if (direction == Vector2.left)
		{
			animator.SetTrigger("left");
		}	
	}

	public void ShowArrow(Vector2 newDirection)
	{
		SetAnimator(newDirection);
		showArrow = true;
		SetDirection(newDirection);
	}

	public void ChangeArrow(Vector2 newDirection)
	{
		// Repeating the current direction does nothing.
		if (newDirection != direction)
		{
			showArrow = true;
			SetAnimator(newDirection);
			SetDirection(newDirection);
		}
	}

	public void HideArrow()
	{
		animator.SetTrigger("reset");
		showArrow = false;
		SetDirection(Vector2.zero);
	}
}
