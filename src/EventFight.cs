/*
 * Tracks whether a fight is running in one static flag. Publish notifies start subscribers, sets
 * the flag, raises the weapon-use event and shows the "fight" Granny panel. SetEventDone notifies
 * end subscribers and clears the flag.
 */
using UnityEngine;

public class EventFight : MonoBehaviour {

	private static bool start = false;

	public static event Handler OnStartFightEvent;

	public static event Handler OnEndFightEvent;

	public delegate void Handler(GameObject enemy);

	public static void Publish(GameObject enemy) {
		if (OnStartFightEvent != null)
			OnStartFightEvent(enemy);
		// The flag is set after the start handlers run, so IsEventStart still returns false inside
		// them.
		start = true;
		EventUseWeapon.Publish ();
		InterfaceGranny.SetCurrentType ("fight");
		EventShowInterfacePanel.Publish (Interface.Panels.Granny);
	}

	public static void SetEventDone(GameObject enemy) {
		if (OnEndFightEvent != null)
			OnEndFightEvent(enemy);
		// The flag is cleared after the end handlers run, so they still see true.
		start = false;
	}

	public static bool IsEventStart() {
		return start;
	}
}
