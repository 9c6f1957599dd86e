/*
 * Adds tablets to the GameManager total and passes the amount to subscribers. It then shows the
 * "tablet" Granny panel when the new total is 1 or a multiple of 10.
 */
using UnityEngine;

public class EventAddTablet : MonoBehaviour {

	public static event Handler OnAddTabletEvent;

	public delegate void Handler(int count);

	public static void Publish(int count) {
		GameManager.AddTablets(count);
		if (OnAddTabletEvent != null)
			OnAddTabletEvent(count);
		// For example, totals of 1, 10 and 20 show the panel, and 2 or 15 do not.
		if (GameManager.GetTablets () == 1 || GameManager.GetTablets () % 10 == 0) {
			InterfaceGranny.SetCurrentType ("tablet");
			EventShowInterfacePanel.Publish (Interface.Panels.Granny);
		}
	}
}
