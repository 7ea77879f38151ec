// Stand-in for the Facebook SDK (FB, FBResult), a sign-in and social service, in the SDK's shape:
// callbacks get a result whose Text is JSON. Users, app requests and scores are kept in the JSON file
// named by FB_STANDIN_FILE (by default beside the PlayerPrefs file). It logs in as the user named by
// FB_USER ("player" by default), who stays logged in across runs until Logout. An app request with no
// recipients goes to every other user who has logged in on this store; a picture is a blank texture.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public delegate void InitDelegate();
public delegate void FacebookDelegate(FBResult result);

public enum HttpMethod { GET, POST, DELETE }

public sealed class FBResult
{
	public string Text;
	public string Error;
	public Texture2D Texture;
}

public static class FB
{
	sealed class User { public string id { get; set; } public string name { get; set; } public bool loggedIn { get; set; } }
	sealed class Request { public string id { get; set; } public string from { get; set; } public string to { get; set; } public string message { get; set; } public string data { get; set; } }
	sealed class Store
	{
		public List<User> users { get; set; } = new List<User>();
		public List<Request> requests { get; set; } = new List<Request>();
		public Dictionary<string, int> scores { get; set; } = new Dictionary<string, int>();
		public int lastId { get; set; }
	}

	public static bool IsLoggedIn { get; internal set; }
	public static string UserId { get; internal set; }

	static string FilePath
	{
		get
		{
			string path = Environment.GetEnvironmentVariable("FB_STANDIN_FILE");
			return string.IsNullOrEmpty(path) ? Path.Combine(Path.GetDirectoryName(Path.GetFullPath(PlayerPrefs.FilePath)), "fb-standin.json") : path;
		}
	}

	static string UserName
	{
		get { string name = Environment.GetEnvironmentVariable("FB_USER"); return string.IsNullOrEmpty(name) ? "player" : name; }
	}

	static Store Load() { return File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store(); }

	static void Save(Store store)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
		File.WriteAllText(FilePath, JsonSerializer.Serialize(store));
	}

	static FBResult Json(object value) { return new FBResult { Text = JsonSerializer.Serialize(value) }; }

	/// <summary>Picks up the login kept from an earlier run.</summary>
	public static void Init(InitDelegate onInitComplete)
	{
		User me = Load().users.FirstOrDefault(u => u.name == UserName && u.loggedIn);
		IsLoggedIn = me != null;
		UserId = me == null ? null : me.id;
		onInitComplete();
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		Store store = Load();
		User me = store.users.FirstOrDefault(u => u.name == UserName);
		if (me == null) store.users.Add(me = new User { id = (++store.lastId + 100000).ToString(), name = UserName });
		me.loggedIn = true;
		Save(store);
		IsLoggedIn = true;
		UserId = me.id;
		callback(Json(new { user_id = me.id }));
	}

	public static void Logout()
	{
		Store store = Load();
		foreach (User u in store.users.Where(u => u.id == UserId)) u.loggedIn = false;
		Save(store);
		IsLoggedIn = false;
		UserId = null;
	}

	/// <summary>Graph paths: GET /me/apprequests, POST /me/scores, GET /{user}/picture, DELETE /{request}.</summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
	{
		if (!IsLoggedIn) { callback(new FBResult { Error = "not logged in" }); return; }
		Store store = Load();
		string path = query.Split('?')[0];
		if (method == HttpMethod.GET && path == "/me/apprequests")
		{
			callback(Json(new
			{
				data = store.requests.Where(r => r.to == UserId).Select(r => new
				{
					r.id, r.message, r.data,
					from = new { id = r.from, name = store.users.First(u => u.id == r.from).name }
				})
			}));
		}
		else if (method == HttpMethod.POST && path == "/me/scores")
		{
			store.scores[UserId] = int.Parse(formData["score"]);
			Save(store);
			callback(new FBResult { Text = "true" });
		}
		else if (method == HttpMethod.GET && path.EndsWith("/picture") && store.users.Any(u => "/" + u.id + "/picture" == path))
		{
			callback(new FBResult { Text = "", Texture = new Texture2D(50, 50) { name = "picture " + path.Split('/')[1] } });
		}
		else if (method == HttpMethod.DELETE && store.requests.RemoveAll(r => "/" + r.id == path && r.to == UserId) > 0)
		{
			Save(store);
			callback(new FBResult { Text = "true" });
		}
		else callback(new FBResult { Error = "unknown path " + method + " " + query });
	}

	/// <summary>With no recipients, the request goes to every other user who has logged in here.</summary>
	public static void AppRequest(string message, string[] to = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		if (!IsLoggedIn) { if (callback != null) callback(new FBResult { Error = "not logged in" }); return; }
		Store store = Load();
		List<string> ids = new List<string>();
		foreach (string recipient in to ?? store.users.Where(u => u.id != UserId).Select(u => u.id).ToArray())
		{
			string id = (++store.lastId).ToString();
			store.requests.Add(new Request { id = id, from = UserId, to = recipient, message = message, data = data });
			ids.Add(id);
		}
		Save(store);
		if (callback != null) callback(Json(new { request = string.Join(",", ids), to = to ?? new string[0] }));
	}
}
