/*
 * Passes a weapon number to every subscriber of the get-weapon event. Does nothing without
 * subscribers.
 */
using UnityEngine;

public class EventGetWeapon : MonoBehaviour {

	public static event Handler OnGetWeaponEvent;

	public delegate void Handler(int number);

	public static void Publish(int number) {
		if (OnGetWeaponEvent != null)
			OnGetWeaponEvent(number);
	}
}
