/*
 * Moves border lines to the far end of the grid in turn: each add-borders-line event lowers
 * number, and the line at 0 jumps to the grid's last border position and takes the last number.
 */
using UnityEngine;

public class Border : MonoBehaviour
{
	public int number;



	public void SetNumber(int value)
	{
		number = value;
	}


	private void OnEnable()
	{
		EventAddBordersLine.OnAddBordersLineEvent += AddCellsLineHandler;
	}
	
	private void OnDisable()
	{
		EventAddBordersLine.OnAddBordersLineEvent -= AddCellsLineHandler;
	}

	private void AddCellsLineHandler()
	{
		if (number > 0)
		{
			number--;
		}
		else
		{
			transform.position = new Vector3(transform.position.x, GridManager.GetLastBorderPosition(), transform.position.z);
			number = GridManager.GetLastBorderNumber();
		}
	}
}
