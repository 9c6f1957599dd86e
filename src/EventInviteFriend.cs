/*
 * Raises the parameterless invite event. Serialization publishes it after a numeric invite answer.
 */
using UnityEngine;

public class EventInviteFriend : MonoBehaviour {

	public static event Handler OnInviteFriendEvent;

	public delegate void Handler();

	public static void Publish() {
		if (OnInviteFriendEvent != null)
			OnInviteFriendEvent();
	}
}
