/*
 * Fires a static event once the number of Publish calls reaches the floor count, and records that
 * start has finished.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EventSetFloorColliders : MonoBehaviour
{
	public delegate void Handler();
	public static event Handler OnSetFloorCollidersEvent;
	static private int count = 0;
	static private bool startComplete = false;

	static public void Publish()
	{
		count += 1;
		// The check is equality, so with a count of 3 only the third call fires. Later calls never
		// fire again until Reset sets count back to 0. Tutorial scenes fire the event but leave
		// startComplete false.
		if (count == FloorManager.GetCount())
		{
			if (OnSetFloorCollidersEvent != null)
			{
				OnSetFloorCollidersEvent();
			}
			print("PUBLISH EventSetFloorColliders");
			if (!SceneManager.GetActiveScene().name.Contains("tutorial"))
			{
				startComplete = true;
			}
		}	
	}

	static public void Reset()
	{
		count = 0;
		startComplete = false;
	}

	static public bool IsStartComplete()
	{
		return startComplete;
	}
}
