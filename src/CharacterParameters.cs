/*
 * Holds the move, look and fight directions, the enemy being fought and the occupied cell in
 * static fields shared by every instance; Reset returns them to zero vectors and null.
 */
using UnityEngine;

public class CharacterParameters : MonoBehaviour
{
	/// <summary>
	/// Zero after Reset matches none of the left, right or down checks in CharacterHandlersManager,
	/// so EndFight then sends no continue event.
	/// </summary>
	private static Vector2 currentDirection;

	private static Vector2 currentLookDirection;

	private static Vector2 currentFightDirection;

	private static GameObject currentEnemy;

	private static Cell currentCell;

	public static void Reset()
	{
		currentDirection = Vector2.zero;
		currentLookDirection = Vector2.zero;
		currentFightDirection = Vector2.zero;
		currentEnemy = null;
		currentCell = null;
	}

	public static Vector2 GetCurrentDirection()
	{
		return currentDirection;
	}

	public static Vector2 GetCurrentLookDirection()
	{
		return currentLookDirection;
	}

	public static Vector2 GetCurrentFightDirection()
	{
		return currentFightDirection;
	}

	public static GameObject GetCurrentEnemy()
	{
		return currentEnemy;
	}

	public static Cell GetCurrentCell()
	{
		return currentCell;
	}

	public static void SetCurrentDirection(Vector2 value)
	{
		currentDirection = value;
	}

	public static void SetCurrentLookDirection(Vector2 value)
	{
		currentLookDirection = value;
	}

	public static void SetCurrentFightDirection(Vector2 value)
	{
		currentFightDirection = value;
	}

	public static void SetCurrentEnemy(GameObject value)
	{
		currentEnemy = value;
	}

	public static void SetCurrentCell(Cell value)
	{
		currentCell = value;
	}
}
