// Stands in for the Facebook Unity SDK (FB, FBResult, Facebook.HttpMethod, Facebook.MiniJSON) and its
// sample helper Util. No network: login gives the fixed user "1", the Graph API answers a small fixed
// list of friends as JSON, app requests are sent at once. Each call is logged.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Facebook
{
    public delegate void FacebookDelegate(FBResult result);

    public enum HttpMethod { GET, POST, DELETE }
}

namespace Facebook.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json) { return global::MiniJSON.Json.Deserialize(json); }
        public static string Serialize(object obj) { return global::MiniJSON.Json.Serialize(obj); }
    }
}

public class FBResult
{
    public FBResult(string text, string error = null)
    {
        Text = text;
        Error = error;
    }

    public string Text { get; private set; }
    public string Error { get; private set; }
}

public static class FB
{
    public static readonly string[] FriendNames = { "Anna Stand-in", "Ben Stand-in", "Carla Stand-in" };

    public static bool IsLoggedIn { get; private set; }

    public static void Login(string scope = "", Facebook.FacebookDelegate callback = null)
    {
        Debug.Log("[Facebook] Login " + scope);
        IsLoggedIn = true;
        if (callback != null) callback(new FBResult("{\"is_logged_in\":true,\"user_id\":\"1\",\"access_token\":\"stand-in\"}"));
    }

    public static void Logout()
    {
        Debug.Log("[Facebook] Logout");
        IsLoggedIn = false;
    }

    // "/me/invitable_friends?limit=L&offset=O" answers the slice of FriendNames; other queries answer "{}".
    public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback)
    {
        Debug.Log("[Facebook] API " + method + " " + query);
        if (!IsLoggedIn) { callback(new FBResult("{}", "not logged in")); return; }
        if (!query.Contains("friends")) { callback(new FBResult("{}")); return; }
        int limit = QueryInt(query, "limit", FriendNames.Length), offset = QueryInt(query, "offset", 0);
        var data = new List<object>();
        for (int i = offset; i < FriendNames.Length && i < offset + limit; i++)
        {
            string id = "friend" + (i + 1);
            var picture = new Dictionary<string, object> { { "url", "https://graph.facebook.com/" + id + "/picture" }, { "is_silhouette", false } };
            data.Add(new Dictionary<string, object> { { "id", id }, { "name", FriendNames[i] }, { "picture", new Dictionary<string, object> { { "data", picture } } } });
        }
        // This answer holds only a "data" list, unlike the Graph API, whose list answers also
        // carry a "paging" object.
        callback(new FBResult(Facebook.MiniJSON.Json.Serialize(new Dictionary<string, object> { { "data", data } })));
    }

    public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients,
        string data, string title, Facebook.FacebookDelegate callback)
    {
        Debug.Log("[Facebook] AppRequest \"" + title + "\" \"" + message + "\" to " + string.Join(",", to));
        if (callback != null) callback(new FBResult(Facebook.MiniJSON.Json.Serialize(new Dictionary<string, object> { { "request", "1" }, { "to", to } })));
    }

    static int QueryInt(string query, string name, int fallback)
    {
        Match m = Regex.Match(query, name + "=(\\d+)");
        return m.Success ? int.Parse(m.Groups[1].Value) : fallback;
    }
}

public static class Util
{
    // A Graph "picture" field: {"data": {"url": ..., "is_silhouette": ...}}.
    public static string DeserializePictureURLObject(Dictionary<string, object> pictureObj)
    {
        var data = pictureObj["data"] as Dictionary<string, object>;
        object url;
        return data != null && data.TryGetValue("url", out url) ? url as string : null;
    }
}
