// Stands in for the Facebook SDK (Facebook.Unity): init, login of the local account, Graph /me, link shares.
using System;
using System.Collections.Generic;
using LitJson;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET }

    public interface IResult { string Error { get; } string RawResult { get; } }
    public interface IGraphResult : IResult { }
    public interface IShareResult : IResult { }
    public interface ILoginResult : IResult { }
    public interface IAccessTokenRefreshResult : IResult { AccessToken AccessToken { get; } }

    public class AccessToken
    {
        public DateTime ExpirationTime { get; set; }
    }

    class Result : IGraphResult, IShareResult, ILoginResult, IAccessTokenRefreshResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public AccessToken AccessToken { get; set; }
        public override string ToString() => Error ?? RawResult;
    }

    public static class FB
    {
        public static readonly List<(Uri link, string title, string description, Uri photo)> Shares = new();
        static AccessToken token;

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => token != null;

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => UnityEngine.Debug.Log("[FB] ActivateApp");

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // Login succeeds at once, ignoring permissions; the Facebook SDK shows a dialog that
            // may be cancelled.
            token = new AccessToken { ExpirationTime = DateTime.Now.AddDays(60) };
            callback?.Invoke(new Result { AccessToken = token, RawResult = JsonMapper.ToJson(new Dictionary<string, object> { { "user_id", StandInAccount.Id } }) });
        }

        public static void LogOut() => token = null;

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            // Only /me queries are answered here; the Graph API serves other paths too.
            if (!IsLoggedIn || !query.StartsWith("/me")) { callback?.Invoke(new Result { Error = "cannot answer " + query }); return; }
            var fields = query.Contains("fields=") ? query.Substring(query.IndexOf("fields=") + 7).Split(',') : new[] { "id", "name" };
            var me = new Dictionary<string, object>();
            foreach (string f in fields)
                if (f == "id") me[f] = StandInAccount.Id;
                else if (f == "name") me[f] = StandInAccount.Name;
                else if (f == "first_name" || f == "last_name") me[f] = (string)StandInAccount.Data[f];
            callback?.Invoke(new Result { RawResult = JsonMapper.ToJson(me) });
        }

        public static void ShareLink(Uri contentURL, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            Shares.Add((contentURL, contentTitle, contentDescription, photoURL));
            UnityEngine.Debug.Log("[FB] ShareLink " + contentURL + " " + contentTitle);
            callback?.Invoke(new Result { RawResult = "{\"posted\":true}" });
        }
    }
}
