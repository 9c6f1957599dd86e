/*
 * Static event hub whose Publish raises OnAddBordersLineEvent to every subscriber and does nothing
 * when none is registered.
 */
using UnityEngine;

public class EventAddBordersLine : MonoBehaviour {

	public static event Handler OnAddBordersLineEvent;

	public delegate void Handler();

	public static void Publish() {
		if (OnAddBordersLineEvent != null)
			OnAddBordersLineEvent();
	}
}
