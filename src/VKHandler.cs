/*
 * Wraps VKontakte calls for login, profile and friends data, sharing, invites and group joins.
 * Each request passes a callback that forwards the response to the Serialization component on the
 * same GameObject, either serialized to JSON or as the raw object. Login results and sharing are
 * reported through EventHideInterfacePanel on the Wait panel. groupType is the only state carried
 * from a request to its callback.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;
using com.telrevik.vk;
using Common;

public class VKHandler : MonoBehaviour 
{
    /// <summary>
    /// Holds the type given to VKGroupJoin until its callback passes it on.
    /// </summary>
    private string groupType = string.Empty;

    public void LoginManual() 
    {
        // Without network no login is attempted, and the Wait panel is closed with a failure.
        if (Common.Methods.IsNetworkAvailable())
        {
            Debug.Log("LoginManual");
            VKontakte.login(LoginResponse);
        }
        else
        {
            EventHideInterfacePanel.Publish(Interface.Panels.Wait, "vkconnect", false);
        }
    }

    private void LoginResponse(string response)
    {
        // Any response other than this exact string counts as a failed login.
        if (response == "AUTH_SUCCESSFUL")
        {
            EventHideInterfacePanel.Publish(Interface.Panels.Wait, "auth_vk", true);

            Debug.Log("UNITY AUTH_SUCCESSFUL");
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("fields", "id");
            // After a successful login, fetches the user's id; the result goes to
            // Serialization.VKLoginParse.
            VKontakte.Api("users.get", parameters, getMyDataCallBack);
        }
        else
        {
            Debug.Log("UNITY FAILED");
            EventHideInterfacePanel.Publish(Interface.Panels.Wait, "vkconnect", false);
        }
    }


    private void getMyDataCallBack(object obj)
    {
        // Serializes the SDK's response object back to JSON so the parser receives a string.
        string data = JsonWriter.Serialize(obj);

        GetComponent<Serialization>().VKLoginParse(data);
    }

    public bool IsLogin()
    {

        return VKontakte.isLoggedIn();
    }

    public void LogOut()
    {
        VKontakte.logout();
    }

    public void GetProfileInfo()
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        VKontakte.Api("account.getProfileInfo", parameters, ProfileInfoCallback);
    }

    private void ProfileInfoCallback(object obj)
    {
        Debug.Log("ProfileInfoCallback");
        // Passes the raw object, unlike the callbacks that serialize to JSON.
        GetComponent<Serialization>().VKGetProfileInfo(obj);
    }

    public void VKProfileGetUrlPic()
    {
        Debug.Log("VKProfileGetUrlPic");
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("fields", "photo_50");                                               // avatar
        VKontakte.Api("users.get", parameters, GetProfileDataCallBack);
    }

    private void GetProfileDataCallBack(object obj)
    {
        string data = JsonWriter.Serialize(obj);
        Debug.Log("JSON-callback: " + data);
        GetComponent<Serialization>().VKProfileDataParse(data);
    }

    public void SharePost(string gameName, string message, string imageRes)
    {
        // The share link is fixed; only the game name, message and image come from the caller.
        string link = "https://play.google.com/store/apps/details?id=com.ralmera.grannyrun&ah=nFVY8sGkJjFeURus5kJef3VPh8o&hl=ru";
        VKontakte.share(
            new Dictionary<string, object>
            {
                {"gameName", gameName},
                {"message", message},
                {"link", link},
                {"imageRes", imageRes}
            });
        // Success is published right after the share call, without waiting for any share result.
        EventHideInterfacePanel.Publish(Interface.Panels.Wait, "vkshare", true);
    }

    public void GetInviteList()
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("extended", 1);
        // Caps the returned list at 20 entries.
        parameters.Add("count", 20);
        parameters.Add("type", "request");
        parameters.Add("fields", string.Empty);
        VKontakte.Api("apps.getFriendsList", parameters, InviteListCallback);
    }

    private void InviteListCallback(object obj)
    {
        Debug.Log("InviteListCallback");
        GetComponent<Serialization>().VKGetFriendsListInvite(obj);
    }

    public void VKFriendsGetUrlPic()
    {
        Debug.Log("VKFriendsGetUrlPic");
        string friendsIds = string.Empty;
        // Joins the ids with commas, so ids 5, 8 and 13 give "5,8,13"; an empty friend list sends
        // an empty string.
        for (int i = 0; i < GlobalManager.friendList.Length; i++)
        {
            if (friendsIds != string.Empty)
            {
                friendsIds += ",";
            }
            friendsIds += GlobalManager.friendList[i].userId;
        }
        Debug.Log("VKFriendsGetUrlPic: " + friendsIds);
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("user_ids", friendsIds);
        parameters.Add("fields", "photo_50");
        VKontakte.Api("users.get", parameters, GetFriendsDataCallBack);
    }

    private void GetFriendsDataCallBack(object obj)
    {
        string data = JsonWriter.Serialize(obj);
        Debug.Log("JSON-callback: " + data);
        GetComponent<Serialization>().VKFriendsDataParse(data);
    }

    public void VKSInviteSendRequest(string id, string text)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("user_id", id);
        parameters.Add("text", text);
        parameters.Add("type", "request");
        parameters.Add("name", "invite_friend");
        parameters.Add("key", "invite_friend_good");
        VKontakte.Api("apps.sendRequest", parameters, VKSInviteAnswerCallback);
    }

    private void VKSInviteAnswerCallback(object obj)
    {
        string data = JsonWriter.Serialize(obj);
        GetComponent<Serialization>().VKSInviteAnswer(data);
    }

    public void VKGroupJoin(string groupId, string type)
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters.Add("group_id", groupId);
        // Kept in the field because the SDK callback only receives the response object.
        groupType = type;
        VKontakte.Api("groups.join", parameters, VKGroupJoinAnswerCallback);
    }

    private void VKGroupJoinAnswerCallback(object obj)
    {
        string data = JsonWriter.Serialize(obj);
        GetComponent<Serialization>().VKGroupJoinAnswer(data, groupType);
        // Cleared after use so a later callback does not reuse an old type.
        groupType = string.Empty;
    }
}
