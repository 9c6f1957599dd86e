/*
 * Restores a block's interactive children to their starting state each time the block is enabled.
 * GetElements finds the children by component type once and records the starting local positions
 * of cleanings, boys and ghosts, plus each ghost's parent. OnEnable then reactivates any of them
 * that were switched off, moving the recorded ones back into place. Generate counts the block's
 * floors and hands the count to FloorManager.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
	public Transform start;
	public Transform finish;
	public Transform startFloor;

	private Floor[] floors;
	
	private GameObject[] cats;
	private GameObject[] tablets;
	private GameObject[] weapons;
	private GameObject[] cleanings;
	private GameObject[] boys;
	private GameObject[] ghosts;
	private GameObject[] ghostsParents;
	
	private Vector2[] positionsCleanings;
	private Vector2[] positionsBoys;
	private Vector2[] positionsGhosts;
	


	private void OnEnable()
	{
		// GetElements runs before the loops so the arrays exist on the first enable; later calls
		// reuse the cached arrays.
		GetElements();

		if (cats != null)
		{
			for (int i = 0; i < cats.GetLength(0); i++)
			{
				if (!cats[i].activeSelf)
				{
					cats[i].SetActive(true);
				}
			}
		}

		if (tablets != null)
		{
			for (int i = 0; i < tablets.GetLength(0); i++)
			{
				if (!tablets[i].activeSelf)
				{
					tablets[i].SetActive(true);
				}
			}
		}

		if (weapons != null)
		{
			for (int i = 0; i < weapons.GetLength(0); i++)
			{
				if (!weapons[i].activeSelf)
				{
					weapons[i].SetActive(true);
				}
			}
		}

		if (cleanings != null)
		{
			for (int i = 0; i < cleanings.GetLength(0); i++)
			{
				if (!cleanings[i].activeSelf)
				{
					// Only deactivated children are reset; active ones keep their current
					// position. Positions are stored as Vector2, so the restored local z is 0.
					cleanings[i].SetActive(true);
					cleanings[i].transform.localPosition = positionsCleanings[i];
				}
			}
		}

		if (boys != null)
		{
			for (int i = 0; i < boys.GetLength(0); i++)
			{
				if (!boys[i].activeSelf)
				{
					boys[i].SetActive(true);
					boys[i].transform.localPosition = positionsBoys[i];
				}
			}
		}

		if (ghosts != null)
		{
			for (int i = 0; i < ghosts.GetLength(0); i++)
			{
				if (!ghosts[i].activeSelf)
				{
					ghosts[i].SetActive(true);
					// The parent is restored before localPosition, since a local position only
					// means the right place relative to the original parent.
					ghosts[i].transform.parent = ghostsParents[i].transform;
					ghosts[i].transform.localPosition = positionsGhosts[i];
				}
			}
		}
	}

	public void GetElements()
	{
		// Each array is filled once, on the first call, so children added later are not picked up.
		// GetComponentsInChildren without includeInactive skips inactive children, so anything
		// inactive at that moment is never tracked.
		if (cats == null)
		{
			Cat[] tscripts = GetComponentsInChildren<Cat>();
			cats = new GameObject[tscripts.Length];
			
			for (int i = 0; i < tscripts.Length; i++)
			{
				cats[i] = tscripts[i].gameObject;
			}
		}

		if (tablets == null)
		{
			Tablet[] tscripts = GetComponentsInChildren<Tablet>();
			tablets = new GameObject[tscripts.Length];
			
			for (int i = 0; i < tscripts.Length; i++)
			{
				tablets[i] = tscripts[i].gameObject;
			}
		}

		if (weapons == null)
		{
			Weapon[] tscripts = GetComponentsInChildren<Weapon>();
			weapons = new GameObject[tscripts.Length];
			
			for (int i = 0; i < tscripts.Length; i++)
			{
				weapons[i] = tscripts[i].gameObject;
			}
		}

		if (cleanings == null)
		{
			Cleaning[] tscripts = GetComponentsInChildren<Cleaning>();
			cleanings = new GameObject[tscripts.Length];
			positionsCleanings = new Vector2[tscripts.Length];

			for (int i = 0; i < tscripts.Length; i++)
			{
				cleanings[i] = tscripts[i].gameObject;
				// Position and parent arrays share indexes with the object arrays, which OnEnable
				// relies on.
				positionsCleanings[i] = tscripts[i].transform.localPosition;
			}
		}

		if (boys == null)
		{
			Boy[] tscripts = GetComponentsInChildren<Boy>();
			boys = new GameObject[tscripts.Length];
			positionsBoys = new Vector2[tscripts.Length];
			
			for (int i = 0; i < tscripts.Length; i++)
			{
				boys[i] = tscripts[i].gameObject;
				positionsBoys[i] = tscripts[i].transform.localPosition;
			}
		}

		if (ghosts == null)
		{
			TeleportObject[] tscripts = GetComponentsInChildren<TeleportObject>();
			ghosts = new GameObject[tscripts.Length];
			positionsGhosts = new Vector2[tscripts.Length];
			ghostsParents = new GameObject[tscripts.Length];
			
			for (int i = 0; i < tscripts.Length; i++)
			{
				ghosts[i] = tscripts[i].gameObject;
				positionsGhosts[i] = tscripts[i].transform.localPosition;
				ghostsParents[i] = tscripts[i].transform.parent.gameObject;
			}
		}

		print("GetElements");
	}

	public Transform GetStart()
	{
		return start;
	}

	public Transform GetFinish()
	{
		return finish;
	}

	public Transform GetStartFloor()
	{
		return startFloor;
	}

	public void Generate()
	{
		// GetComponentsInChildren returns an empty array rather than null, so a block with no
		// Floor children passes 0 to SetCount.
		floors = GetComponentsInChildren<Floor>();

		if (floors != null)
		{
			FloorManager.SetCount(floors.Length);
		}
	}
}
