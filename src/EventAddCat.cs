/*
 * Adds cats to the GameManager total and passes the added amount to subscribers. Whenever the new
 * total is odd, it also shows the Granny panel with type "cat".
 */
using UnityEngine;

public class EventAddCat : MonoBehaviour {

	public static event Handler OnAddCatEvent;

	public delegate void Handler(int count);

	public static void Publish(int count) {
		GameManager.AddCats(count);
		if (OnAddCatEvent != null)
			OnAddCatEvent(count);
		// The total is read after AddCats, so it includes this call: 2 cats plus 1 gives 3, which
		// is odd, so the panel shows.
		if (GameManager.GetCats () % 2 != 0) {
			InterfaceGranny.SetCurrentType ("cat");
			EventShowInterfacePanel.Publish (Interface.Panels.Granny);
		}
	}
}
