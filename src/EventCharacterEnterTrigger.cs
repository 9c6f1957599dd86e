/*
 * Hands both the character and the trigger object to subscribers of the handler event, in that
 * order.
 */
using UnityEngine;

public class EventCharacterEnterTrigger : MonoBehaviour {

	public static event Handler handler;

	public delegate void Handler(GameObject character, GameObject trigger);

	public static void Publish(GameObject character, GameObject trigger) {
		if (handler != null)
			handler(character, trigger);
	}
}
