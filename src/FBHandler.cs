/*
 * Wraps the Facebook Unity SDK for initialisation, login, logout and link sharing. Results are
 * reported by publishing EventHideInterfacePanel wait events, each carrying a type string and a
 * success flag. Login is a chain: CallFBLogin leads to AuthCallback, then a "/me" Graph request,
 * then LoginResponse. Sharing runs from SharePost to HandleResult, which reads the returned JSON
 * to decide between success and failure.
 */
using UnityEngine;


public class FBHandler : Singleton<FBHandler> {

	// Use this for initialization
	void Start () {
		FBStart ();
	}

	// FACEBOOK API
	public void FBStart() {
		// Init is only called once the SDK is uninitialised. A later call, such as from a second
		// Start, only signals app activation.
		if(!Facebook.Unity.FB.IsInitialized)
			Facebook.Unity.FB.Init(InitCallback, OnHideUnity);
		else
			Facebook.Unity.FB.ActivateApp();
	}
	
	/// <summary>
	/// Runs after Init completes. A session still logged in from before reaches OnLoggedIn, which
	/// only logs.
	/// </summary>
	void InitCallback() {
		if (Facebook.Unity.FB.IsLoggedIn)
			OnLoggedIn ();
		else
			UnityEngine.Debug.Log ("[FACEBOOK][InitCallback] not login");
	}
	
	void OnHideUnity(bool isGameShow) {
		UnityEngine.Debug.Log ("[OnHideUnity]");
	}

	void OnLoggedIn ()
	{
		UnityEngine.Debug.Log ("[OnLoggedIn]");
	}

	void RefreshCallback(Facebook.Unity.IAccessTokenRefreshResult result) {
		if(Facebook.Unity.FB.IsLoggedIn) {
			UnityEngine.Debug.Log (result.AccessToken.ExpirationTime.ToString());
		}
	}

	
	public void CallFBLogin() {
		UnityEngine.Debug.Log ("[CallFBLogin]");

        // A null permission list is passed, and the outcome always comes back to AuthCallback.
        Facebook.Unity.FB.LogInWithPublishPermissions(null, AuthCallback);
    }

    /// <summary>
    /// The network check comes first, so being offline publishes a "host" failure whatever the
    /// login state. Online but not logged in publishes "fbconnect". The wait panel stays up until
    /// one of these events, or the later LoginResponse, fires.
    /// </summary>
    void AuthCallback(Facebook.Unity.ILoginResult result){
        if (Common.Methods.IsNetworkAvailable()) {
            if (Facebook.Unity.FB.IsLoggedIn) {
                LoginRequest();
            } else {
                EventHideInterfacePanel.Publish(Interface.Panels.Wait, "fbconnect", false);
            }
        } else {
            EventHideInterfacePanel.Publish(Interface.Panels.Wait, "host", false);
        }
    }

	public bool IsLogin() {
		return Facebook.Unity.FB.IsLoggedIn;
	}

	public void LogOut() {
		Facebook.Unity.FB.LogOut ();
	}

	void LoginRequest() {
        // Only the id field is requested. The response body is logged, not parsed.
        string request = "/me?fields=id";
        Facebook.Unity.FB.API(request, Facebook.Unity.HttpMethod.GET, LoginResponse);
    }

    void LoginResponse(Facebook.Unity.IResult result) {
        UnityEngine.Debug.Log("[FB][LoginResponse]");
        if (result.Error != null) {
            UnityEngine.Debug.LogError("[GetFBDataCallback] result.Error " + result.Error);
            EventHideInterfacePanel.Publish(Interface.Panels.Wait, "fbconnect", false);
        }
        else {
            string rowText = result.RawResult;

            EventHideInterfacePanel.Publish(Interface.Panels.Wait, "auth_fb", true);

            UnityEngine.Debug.Log(rowText);
        }
    }

	public void SharePost(string title, string message, string link, string linkImage) {
        System.Uri linkUri = new System.Uri (link);
        System.Uri linkImageUri = new System.Uri (linkImage);

        // Title and message are joined with one space. new System.Uri above throws on a null or
        // malformed link before ShareLink is reached.
        Facebook.Unity.FB.ShareLink (linkUri, title + " " + message, string.Empty, linkImageUri, HandleResult);
	}
	
	void HandleResult(Facebook.Unity.IResult result) {
        if (result == null) {
            UnityEngine.Debug.Log("[FB HandleResult] SHARE FAIL");
            EventHideInterfacePanel.Publish(Interface.Panels.Wait, "host", false);
            return;
        }
        UnityEngine.Debug.Log("[FB HandleResult] SHARE DONE " + result.ToString());

        // The raw JSON is parsed only when its text names a flag. {"cancelled":true} gives
        // "fbconnect" false, and {"posted":true} gives "share" true. A flag present but false
        // falls through to the final "fbconnect" failure.
        if (result.ToString().Contains("cancelled")) {
            LitJson.JsonData jsonObject = LitJson.JsonMapper.ToObject(result.RawResult);

            bool resultCancel = System.Convert.ToBoolean(jsonObject["cancelled"].ToString());
            if (resultCancel) {
                EventHideInterfacePanel.Publish(Interface.Panels.Wait, "fbconnect", false);
                return;
            }
        }
        else if (result.ToString().Contains("posted")) {
            LitJson.JsonData jsonObject = LitJson.JsonMapper.ToObject(result.RawResult);

            bool resultPost = System.Convert.ToBoolean(jsonObject["posted"].ToString());
            if (resultPost) {
                EventHideInterfacePanel.Publish(Interface.Panels.Wait, "share", true);
                return;
            }
        }
        EventHideInterfacePanel.Publish(Interface.Panels.Wait, "fbconnect", false);
    }
}
