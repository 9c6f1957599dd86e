/*
 * Raises the friend-pictures event for type "friends" and the profile-picture event for type
 * "profile". Any other string, including null, raises nothing.
 */
using UnityEngine;

public class EventCompleteLoadingPictures : MonoBehaviour {

	public static event Handler OnCompleteLoadingFriendPictures;

	public static event Handler OnCompleteLoadingProfilePicture;

	public delegate void Handler();

	public static void Publish(string type) {
		if (type == "friends"){
			if (OnCompleteLoadingFriendPictures != null)
				OnCompleteLoadingFriendPictures();
		} else if (type == "profile"){
			if (OnCompleteLoadingProfilePicture != null)
				OnCompleteLoadingProfilePicture();
		}
	}
}
