// Stands in for the VK plug-in (com.telrevik.vk): login of the local account, API requests answered from it on the next frame, shares.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace com.telrevik.vk
{
    public static class VKontakte
    {
        public static readonly List<Dictionary<string, object>> Shares = new();
        public static readonly List<string> Invites = new();
        public static readonly List<string> GroupJoins = new();
        static bool loggedIn;

        public static void login(Action<string> callback)
        {
            loggedIn = true;
            callback?.Invoke("AUTH_SUCCESSFUL");
        }

        public static bool isLoggedIn() => loggedIn;

        public static void logout() => loggedIn = false;

        public static void share(Dictionary<string, object> parameters)
        {
            Shares.Add(parameters);
            UnityEngine.Debug.Log("[VK] share " + JsonMapper.ToJson(parameters));
        }

        public static void Api(string method, Dictionary<string, object> parameters, Action<object> callback)
        {
            object response = null;
            if (loggedIn)
                switch (method)
                {
                    case "users.get":
                        var ids = parameters.TryGetValue("user_ids", out object u) ? u.ToString().Split(',') : new[] { StandInAccount.Id };
                        response = StandInAccount.People().Where(p => ids.Contains(p["id"].ToString())).Select(StandInAccount.User).ToList<object>();
                        break;
                    case "account.getProfileInfo":
                        response = StandInAccount.User(StandInAccount.Data);
                        break;
                    case "apps.getFriendsList":
                        var items = StandInAccount.People().Skip(1).Take(parameters.TryGetValue("count", out object c) ? Convert.ToInt32(c) : 20).Select(StandInAccount.User).ToList<object>();
                        response = new Dictionary<string, object> { { "count", items.Count }, { "items", items } };
                        break;
                    case "apps.sendRequest":
                        Invites.Add(parameters["user_id"].ToString());
                        response = Invites.Count;
                        break;
                    case "groups.join":
                        GroupJoins.Add(parameters["group_id"].ToString());
                        response = 1;
                        break;
                }
            object answer = response == null
                ? new Dictionary<string, object> { { "error", new Dictionary<string, object> { { "error_code", loggedIn ? 3 : 5 }, { "error_msg", "cannot answer " + method } } } }
                : new Dictionary<string, object> { { "response", response } };
            Later.Run(() => callback?.Invoke(answer));
        }
    }
}
