using UnityEngine;

public class CheckObjectsPositionManager : MonoBehaviour
{
	public Transform player;
	private Rigidbody2D rb;
	private Vector2 offset;
	private Vector3 newPosition;
	private Vector2[] borders;

	void Start()
	{
		Transform th = transform.GetChild(0);
		Transform trb = transform.GetChild(1);
		th.gameObject.SetActive(false);
		rb = GetComponent<Rigidbody2D>();
		// Смещение камеры от отслеживаемого объекта (по х и по у)
		offset = new Vector2(0, rb.position.y - player.position.y + 2);
		Vector2 deltaB = trb.localPosition;
		borders = GridManager.GetBorders();
		// Child 1's local position shifts only the lower-left border.
		borders[0] = borders[0] + offset - deltaB;
		borders[1] += offset;
		// Смещение краев так, чтобы не выходил за рамки игрового поля UI и декораций
		borders[0].x += 8.5f;
		// Narrows x by 8.5 on each side: with grid x from 0 to 30, the object stays within
		// 8.5..21.5. The grid must be wider than 17 units for the range to stay open.
		borders[1].x -= 8.5f;
		borders[0].y += 14.5f;
		borders[1].y += 0f;
	}

	void LateUpdate()
	{
		newPosition = new Vector3(player.position.x + offset.x, player.position.y + offset.y, transform.position.z);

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

		// Не тормозит телефон, но края не показывает
		rb.MovePosition(newPosition);
	}
}
