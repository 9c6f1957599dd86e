/*
 * Parses VK JSON responses with LitJson, stores the results in GlobalManager and moves on to the
 * next step. Profile parsing fills currentProfile and asks VKHandler for its picture URL.
 * VKProfileDataParse then stores photo_50 and starts picture loading. Friends parsing builds
 * friendList, then either requests picture URLs or hides the Wait panel when the list is empty,
 * and VKFriendsDataParse matches pictures to friends by id. Group-join and invite answers turn a
 * numeric response into panel or event messages.
 */
using UnityEngine;
using System;
using LitJson;
using JsonFx.Json;
using JsonWriter = JsonFx.Json.JsonWriter;

public class Serialization : MonoBehaviour {

	/// <summary>
	/// Reads the id of the first response element only to log it. Nothing is stored or published.
	/// </summary>
	public void VKLoginParse(string jsonString){
		Debug.Log("VKLoginParse " + jsonString);
		JsonData jsonResponse = JsonMapper.ToObject(jsonString);
		JsonData jsonResponse2 = jsonResponse ["response"] [0];
		string uid = jsonResponse2 ["id"].ToString ();
		Debug.Log("jsonListResponse id = " + uid);
	}

	public void VKGetProfileInfo(object obj){
		// The response object is written to a JSON string with JsonFx and then read back with
		// LitJson, so its fields can be indexed by key.
		string jsonStringResponse = JsonWriter.Serialize(obj);
		JsonData jsonResponse = JsonMapper.ToObject(jsonStringResponse);
		JsonData jsonListResponse = jsonResponse ["response"];
		Debug.Log("jsonStringtResponse = " + jsonStringResponse);
		// Replaces any earlier profile object. VKProfileDataParse later writes urlPic into
		// currentProfile, so it relies on this object existing.
		GlobalManager.currentProfile = new SocialProfile ();
		GlobalManager.currentProfile.userId = jsonListResponse ["id"].ToString ();
		GlobalManager.currentProfile.firstName = jsonListResponse ["first_name"].ToString ();
		GlobalManager.currentProfile.lastName = jsonListResponse ["last_name"].ToString ();
		Debug.Log ("currentProfile name = " + jsonListResponse ["first_name"].ToString () + " " + jsonListResponse ["last_name"].ToString ());
		// VKHandler must be a component on the same GameObject, since it is found with
		// GetComponent.
		GetComponent<VKHandler> ().VKProfileGetUrlPic ();
	}

	public void VKProfileDataParse(string jsonString){
		Debug.Log("VKProfileDataParse");
		JsonData jsonResponse = JsonMapper.ToObject(jsonString);
		JsonData jsonListResponse = jsonResponse ["response"];
		// Takes photo_50 only from the first element of the response array.
		GlobalManager.currentProfile.urlPic = jsonListResponse [0] ["photo_50"].ToString ();
		GetComponent<VKPictureLoader> ().LoadPictureProfileHandler ();
	}

	public void VKGetFriendsListInvite(object obj){
		string jsonStringResponse = JsonWriter.Serialize(obj);
		JsonData jsonResponse = JsonMapper.ToObject(jsonStringResponse);
		JsonData jsonListResponse = jsonResponse ["response"];
		JsonData jsonItems = jsonListResponse ["items"];
		// The array is sized to the item count and filled by index, so friend i comes from
		// items[i]. An earlier list is replaced.
		GlobalManager.friendList = new SocialProfile[jsonItems.Count];
		for (int i = 0; i < jsonItems.Count; i++) {
			GlobalManager.friendList[i] = new SocialProfile ();
			GlobalManager.friendList[i].userId = jsonItems [i] ["id"].ToString ();
			GlobalManager.friendList[i].firstName = jsonItems [i] ["first_name"].ToString ();
			GlobalManager.friendList[i].lastName = jsonItems [i] ["last_name"].ToString ();
		}
		Debug.Log ("GlobalManager.friendList.GetLength = " + GlobalManager.friendList.GetLength (0));
		// For this one-dimensional array, GetLength(0) equals Length. With zero friends, no
		// pictures are requested and the Wait panel is hidden with type "invitelist" and false.
		if (GlobalManager.friendList.GetLength(0) > 0) {
			GetComponent<VKHandler> ().VKFriendsGetUrlPic ();
		} else {
			EventHideInterfacePanel.Publish (Interface.Panels.Wait, "invitelist", false);
		}
	}

	public void VKFriendsDataParse(string jsonString){
		Debug.Log("VKFriendsDataParse");
		JsonData jsonResponse = JsonMapper.ToObject(jsonString);
		JsonData jsonListResponse = jsonResponse ["response"];
		// For each returned entry, the inner loop finds the first friend with the same id and sets
		// its picture URL, then breaks. Entries with no matching id change nothing. With n entries
		// and m friends, this takes up to n times m comparisons.
		for (int i = 0; i < jsonListResponse.Count; i++) {
			for (int j = 0; j < GlobalManager.friendList.Length; j++) {
				if (GlobalManager.friendList [j].userId == jsonListResponse [i] ["id"].ToString ()) {
					GlobalManager.friendList [j].urlPic = jsonListResponse [i] ["photo_50"].ToString ();
					break;
				}
			}
		}
		GetComponent<VKPictureLoader> ().LoadPictureFriendsListHandler ();
	}

	public void VKGroupJoinAnswer(string jsonString, string type){
		Debug.Log("VKGroupJoinAnswer");
		// -1 means no usable answer. It stays -1 when the text lacks "response" or that field is
		// null.
		int answer = -1;
		if (jsonString.Contains ("response")) {
			JsonData jsonResponse = JsonMapper.ToObject (jsonString);
			if (jsonResponse ["response"] != null) {
				// Convert.ToInt16 throws on non-numeric text or on values outside -32768 to 32767.
				// A parsed -1 takes the same branch as no answer.
				answer = Convert.ToInt16 (jsonResponse ["response"].ToString());
			} 
		}
		string additionalType = string.Empty;
		// A non-empty type is appended after an underscore: type "x" gives "vkcommunity_x", and an
		// empty type gives plain "vkcommunity". A null type passes this check and gives
		// "vkcommunity_".
		if (type != string.Empty) {
			additionalType = "_" + type;
		}
		if (answer != -1) {
			EventHideInterfacePanel.Publish (Interface.Panels.Wait, "vkcommunity" + additionalType, true);
		} else {
			// The failure message always uses plain "vkcommunity" without the type suffix, with
			// false.
			EventHideInterfacePanel.Publish (Interface.Panels.Wait, "vkcommunity", false);
		}
	}

	public void VKSInviteAnswer(string jsonString){
		int answer = -1;
		Debug.Log ("VKSInviteAnswer " + jsonString);
		if (jsonString.Contains ("response")) {
			JsonData jsonResponse = JsonMapper.ToObject (jsonString);
			if (jsonResponse ["response"] != null) {
				answer = Convert.ToInt16 (jsonResponse ["response"].ToString());
			} 
		}
		// Any parsed answer other than -1 raises EventInviteFriend. Otherwise nothing is
		// published.
		if (answer != -1) {
			EventInviteFriend.Publish ();
		}
	}
}
