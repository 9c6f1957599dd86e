/*
 * Raises the parameterless use-weapon event. EventFight publishes it when a fight starts.
 */
using UnityEngine;

public class EventUseWeapon : MonoBehaviour {

	public static event Handler OnUseWeaponEvent;

	public delegate void Handler();

	public static void Publish() {
		if (OnUseWeaponEvent != null)
			OnUseWeaponEvent();
	}
}
