/*
 * Keeps this object at the vertical offset from the player it had at Start and follows the player
 * each frame. It clamps the position to the grid borders, shifted by that same offset. LateUpdate
 * runs after the player has moved that frame.
 */
using UnityEngine;

public class BackObjectsPositionManager : MonoBehaviour
{
	public Transform player;
	private Transform thisTransform;
	private Vector2 offset;
	private Vector3 newPosition;
	private Vector2[] borders;

	void Start()
	{
		thisTransform = transform;
		offset = new Vector2(0, thisTransform.position.y - player.position.y);
		borders = GridManager.GetBorders();
		// Both corners are shifted by the offset, so the clamp limits the player position and not
		// this object's own position.
		borders[0] += offset;
		borders[1] += offset;
	}

	void LateUpdate()
	{
		newPosition = new Vector3(player.position.x + offset.x, player.position.y + offset.y, transform.position.z);

		// borders[0] acts as the lower-left limit and borders[1] as the upper-right limit, one
		// axis at a time.
		if (newPosition.x < borders[0].x)
		{
			newPosition.x = borders[0].x;
		}
		else if (newPosition.x > borders[1].x)
		{
			newPosition.x = borders[1].x;
		}

		if (newPosition.y < borders[0].y)
		{
			newPosition.y = borders[0].y;
		}
		else if (newPosition.y > borders[1].y)
		{
			newPosition.y = borders[1].y;
		}

		// Тормозит телефон
		thisTransform.position = newPosition;
	}
}
