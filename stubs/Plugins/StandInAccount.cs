// The local account (account.json next to the assembly) that the Facebook, VK and Play Games stand-ins sign in.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;

static class StandInAccount
{
    static JsonData data;
    public static JsonData Data => data ??= JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "account.json")));
    public static string Id => Data["id"].ToString();
    public static string Name => Data["first_name"] + " " + Data["last_name"];

    public static IEnumerable<JsonData> People()
    {
        yield return Data;
        foreach (JsonData friend in Data["friends"]) yield return friend;
    }

    public static Dictionary<string, object> User(JsonData u) => new Dictionary<string, object> {
        { "id", (int)u["id"] }, { "first_name", (string)u["first_name"] }, { "last_name", (string)u["last_name"] },
        { "photo_50", Path.Combine(AppContext.BaseDirectory, (string)Data["picture"]) } };
}
