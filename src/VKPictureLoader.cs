/*
 * Downloads profile and friend pictures from their URLs in coroutines and stores them on
 * GlobalManager. For friends, a first pass counts those with a URL and no picture yet, and a
 * second pass starts one download for each. Finished downloads fill a buffer keyed by user id, and
 * the callback of the last one copies the buffer onto friendList and publishes completion with
 * "friends". The profile picture goes straight onto currentProfile and publishes "profile".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class VKPictureLoader : MonoBehaviour {

	private delegate void LoadPictureCallback(string profileId, Texture texture);
	private delegate void LoadPictureFriendsCallback(string profileId, Texture texture);
	private delegate void LoadPictureProfileCallback(string profileId, Texture texture);

	private int countLoadTexFriends = 0;
	private int countNeedLoadTexFriends = 0;
	private Dictionary<string, Texture> loadFriendsBufferEntry;

	public void LoadPictureFriendsListHandler()
	{
		// The counters and buffer are reset on each call, and the total is counted before any
		// download starts, so no callback is checked against a partial total. If no friend needs a
		// picture, nothing starts and no completion is published.
		countLoadTexFriends = 0;
		countNeedLoadTexFriends = 0;
		
		loadFriendsBufferEntry = new Dictionary<string, Texture>();

		for(int i = 0; i < GlobalManager.friendList.Length; i++)
		{
			if(GlobalManager.friendList[i].urlPic != string.Empty && GlobalManager.friendList[i].texPic == null)
			{
				countNeedLoadTexFriends++;
			}
		}

		for(int i = 0; i < GlobalManager.friendList.Length; i++)
		{
			if(GlobalManager.friendList[i].urlPic != string.Empty && GlobalManager.friendList[i].texPic == null)
			{
				LoadPictureFriendsURL(GlobalManager.friendList[i].userId, GlobalManager.friendList[i].urlPic, LoadPictureFriendsCallbackAfterDataSocial);
			}
		}
	}

	private IEnumerator LoadPictureFriendsEnumerator(string profileId, string url, LoadPictureCallback callback)
	{
		WWW www = new WWW(url);
		yield return www;
		
		// The callback runs before this increment, so it sees only the downloads finished earlier.
		// A failed download stores no picture.
		callback(profileId, string.IsNullOrEmpty(www.error) ? www.texture : null);

		countLoadTexFriends++;
	}

	private void LoadPictureFriendsURL(string profileId, string url, LoadPictureCallback callback)
	{
		StartCoroutine(LoadPictureFriendsEnumerator(profileId, url, callback));
	}
	
	private void LoadPictureFriendsCallbackAfterDataSocial(string profileId, Texture texture)
	{
		// Add throws if two friends share a user id.
		loadFriendsBufferEntry.Add(profileId, texture);
		
		Debug.Log("countLoadTexFriends " + countLoadTexFriends + " countNeedLoadTexFriends " + countNeedLoadTexFriends);

		// With 3 downloads, the third callback to run sees 2 finished, so 2 + 1 == 3 and the
		// buffer is applied.
		if(countLoadTexFriends + 1 == countNeedLoadTexFriends)
		{
			Debug.Log("call CheckStatusLoadTextureFriends");
			CheckStatusLoadTextureFriends();
		}
	}

	private void CheckStatusLoadTextureFriends()
	{
		Debug.Log("[CheckStatusLoadTextureFriends]");
		for(int i = 0; i < GlobalManager.friendList.Length; i++)
		{
			foreach(KeyValuePair<string, Texture> entry in loadFriendsBufferEntry)
			{
				if(GlobalManager.friendList[i].userId == entry.Key)
				{
					// A failed download buffered null, so that friend's picture stays null.
					GlobalManager.friendList[i].texPic = (Texture2D)entry.Value;
					break;
				}
			}
		}

		EventCompleteLoadingPictures.Publish("friends");
	}

	public void LoadPictureProfileHandler()
	{
		// Runs only when a URL exists and no picture is loaded yet; otherwise no event is
		// published.
		if(GlobalManager.currentProfile.urlPic != string.Empty && GlobalManager.currentProfile.texPic == null)
		{
			LoadPictureProfileURL(GlobalManager.currentProfile.userId, GlobalManager.currentProfile.urlPic, LoadPictureProfileCallbackAfterDataSocial);
		}
	}

	private IEnumerator LoadPictureProfileEnumerator(string profileId, string url, LoadPictureCallback callback)
	{
		WWW www = new WWW(url);
		yield return www;

		callback(profileId, string.IsNullOrEmpty(www.error) ? www.texture : null);
	}

	void LoadPictureProfileURL(string profileId, string url, LoadPictureCallback callback)
	{
		StartCoroutine(LoadPictureProfileEnumerator(profileId, url, callback));
	}

	private void LoadPictureProfileCallbackAfterDataSocial(string profileId, Texture texture)
	{
		GlobalManager.currentProfile.texPic = (Texture2D) texture;

		EventCompleteLoadingPictures.Publish("profile");
	}
}
