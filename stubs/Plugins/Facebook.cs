// Stand-in for the Facebook SDK for Unity (FB, FBResult, FacebookDelegate; Facebook.HttpMethod): one local
// stand-in account with 60 stand-in friends. Logged out until FB.Login, which grants the asked permissions but
// _declined (the user turns it down; /me/permissions lists it as declined); while _offline every answer is an error
// with no text. The session (its permissions) is kept in fb_session.json under Application.persistentDataPath, so
// FB.Init restores it on the next start as the SDK restores its cached token. Graph calls, the feed dialog and app
// requests (which invite the friends not excluded) answer on a later frame with JSON built from that state; posting
// needs publish_actions. The pictures of the account and its friends, at http://graph.facebook.com/<id>/picture
// (which WWW hands here), are blank PNGs of the asked width and height.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Facebook;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }
}

public delegate void InitDelegate();
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public FBResult(string text, string error = null) { Text = text; Error = error; }
	public string Text { get; private set; }
	public string Error { get; private set; }
}

public static class FB
{
	const string Me = "100000000000001";
	static readonly Dictionary<string, object> Profile = new Dictionary<string, object> {
		{ "id", Me }, { "name", "Sam Standin" }, { "first_name", "Sam" }, { "last_name", "Standin" },
		{ "locale", "en_US" }, { "email", "sam.standin@example.com" } };
	static readonly List<string> Friends = Enumerable.Range(1, 60).Select(i => (100000000000100 + i).ToString()).ToList();
	static readonly Dictionary<string, List<string>> Requests = new Dictionary<string, List<string>>();
	static List<string> _perms;   // null: logged out
	static bool _initialized, _offline;
	static string _declined;
	static int _ids;

	static string SessionFile { get { return Path.Combine(Application.persistentDataPath, "fb_session.json"); } }
	public static bool IsLoggedIn { get { return _perms != null; } }

	public static void Init(InitDelegate onInitComplete)
	{
		Debug.Log("FB.Init");
		Engine.Later(() =>
		{
			_initialized = true;
			_perms = File.Exists(SessionFile) ? JsonSerializer.Deserialize<List<string>>(File.ReadAllText(SessionFile)) : null;
			if (onInitComplete != null) onInitComplete();
		});
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		Debug.Log("FB.Login: " + scope);
		Answer(callback, () =>
		{
			// No login dialog appears. Every requested permission except _declined is granted at
			// once and added to those already held, so scope "email, publish_actions" on a fresh
			// login gives public_profile, email, publish_actions.
			if (!_initialized) return Fail("FB.Init has not been called");
			_perms = (_perms ?? new List<string> { "public_profile" })
				.Union((scope ?? "").Split(',').Select(p => p.Trim()).Where(p => p != "" && p != _declined)).ToList();
			File.WriteAllText(SessionFile, JsonSerializer.Serialize(_perms));
			return Ok(new Dictionary<string, object> { { "is_logged_in", true }, { "user_id", Me },
				{ "access_token", "standin-token-" + Me }, { "granted_permissions", _perms } });
		});
	}

	public static void Logout()
	{
		Debug.Log("FB.Logout");
		_perms = null;
		File.Delete(SessionFile);
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		Debug.Log("FB.API " + method + " " + query + (formData == null ? "" : " " + JsonSerializer.Serialize(formData)));
		Answer(callback, () => Graph(query, method));
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback, WWWForm formData)
	{
		Debug.Log("FB.API " + method + " " + query + " " + JsonSerializer.Serialize(formData._fields.ToDictionary(f => f.Key,
			f => f.Value as string ?? ((byte[])f.Value).Length + " bytes")));
		Answer(callback, () => Graph(query, method));
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
		string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
		Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		Debug.Log("FB.Feed link=" + link + " name=" + linkName + " caption=" + linkCaption + " picture=" + picture);
		// The feed dialog is never shown. A logged-in call gets a made-up post id from the account
		// id and a counter.
		Answer(callback, () => IsLoggedIn ? Ok(new Dictionary<string, object> { { "id", Me + "_" + ++_ids } }) : NoToken());
	}

	public static void AppRequest(string message, string[] to = null, string filters = "", string[] excludeIds = null,
		int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		Debug.Log("FB.AppRequest: " + message + " (exclude " + (excludeIds == null ? 0 : excludeIds.Length) + ", max " + maxRecipients + ")");
		Answer(callback, () =>
		{
			if (!IsLoggedIn) return NoToken();
			// No request dialog appears. The recipients are chosen automatically: the friends in
			// to (or all friends), minus the excluded ones, capped at maxRecipients. With 60
			// friends, 10 excluded and a maximum of 20, the first 20 of the remaining 50 are
			// picked. An empty pick answers cancelled.
			List<string> picked = (to != null && to.Length > 0 ? to.Intersect(Friends) : Friends)
				.Except(excludeIds ?? new string[0]).Take(maxRecipients ?? int.MaxValue).ToList();
			if (picked.Count == 0) return Ok(new Dictionary<string, object> { { "cancelled", true } });
			string id = (++_ids + 900000000000000).ToString();
			Requests[id] = picked;
			return Ok(new Dictionary<string, object> { { "request", id }, { "to", picked } });
		});
	}

	static void Answer(FacebookDelegate callback, Func<FBResult> result)
	{
		Engine.Later(() => { FBResult r = _offline ? new FBResult(null, "Network error") : result(); Debug.Log("FB answer: " + (r.Error ?? r.Text)); if (callback != null) callback(r); });
	}

	static FBResult Ok(object json) { return new FBResult(JsonSerializer.Serialize(json)); }
	static FBResult Fail(string message)
	{
		return new FBResult(JsonSerializer.Serialize(new Dictionary<string, object> {
			{ "error", new Dictionary<string, object> { { "message", message }, { "type", "OAuthException" } } } }), message);
	}
	static FBResult NoToken() { return Fail("An active access token must be used to query information about the current user."); }

	/// <summary>The picture at http://graph.facebook.com/ID/picture?width=W&amp;height=H (50 × 50 unless asked); an unknown id throws the graph's error.</summary>
	internal static byte[] Picture(Uri address)
	{
		string[] path = address.AbsolutePath.Trim('/').Split('/');
		if (path.Length != 2 || path[1] != "picture" || (path[0] != Me && !Friends.Contains(path[0])))
			throw new InvalidOperationException("404 Not Found: (#803) Some of the aliases you requested do not exist: " + path[0]);
		System.Collections.Specialized.NameValueCollection asked = System.Web.HttpUtility.ParseQueryString(address.Query);
		return new Texture2D(int.Parse(asked["width"] ?? "50"), int.Parse(asked["height"] ?? "50")).EncodeToPNG();
	}

	/// <summary>
	/// Only a few paths are served: DELETE of a stored request, GET me and me/permissions, and POST
	/// to photos, feed or an action. Every other path fails with error #2500, whereas the real
	/// Graph API serves the whole graph.
	/// </summary>
	static FBResult Graph(string query, HttpMethod method)
	{
		if (!IsLoggedIn) return NoToken();
		string[] parts = query.TrimStart('/').Split(new[] { '?' }, 2);
		string path = parts[0].TrimEnd('/');
		if (path == Me) path = "me";
		if (method == HttpMethod.DELETE)
			return Requests.Remove(path) ? Ok(new Dictionary<string, object> { { "success", true } })
				: Fail("(#803) Some of the aliases you requested do not exist: " + path);
		if (method == HttpMethod.GET && path == "me")
		{
			string fields = parts.Length > 1 ? parts[1].Split('&').Select(p => p.Split('=')).Where(p => p[0] == "fields" && p.Length > 1)
				.Select(p => Uri.UnescapeDataString(p[1])).FirstOrDefault() : null;
			Dictionary<string, object> me = new Dictionary<string, object>();
			foreach (string f in (fields ?? "id,name").Split(','))
				if (Profile.ContainsKey(f) && (f != "email" || _perms.Contains("email"))) me[f] = Profile[f];
			return Ok(me);
		}
		if (method == HttpMethod.GET && path == "me/permissions")
			return Ok(new Dictionary<string, object> { { "data", _perms.Union(_declined == null ? new string[0] : new[] { _declined }).Select(p =>
				new Dictionary<string, object> { { "permission", p }, { "status", _perms.Contains(p) ? "granted" : "declined" } }).ToList() } });
		if (method == HttpMethod.POST && (path == "me/photos" || path == "me/feed" || (path.StartsWith("me/") && path.Contains(':'))))
		{
			if (!_perms.Contains("publish_actions"))
				return Fail("(#200) The user hasn't authorized the application to perform this action");
			string id = Me + "_" + ++_ids;
			return Ok(path == "me/photos" ? new Dictionary<string, object> { { "id", (++_ids).ToString() }, { "post_id", id } }
				: new Dictionary<string, object> { { "id", id } });
		}
		return Fail("(#2500) Unknown path components: /" + path);
	}
}
