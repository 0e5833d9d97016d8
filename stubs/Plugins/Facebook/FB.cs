// Stands in for the Facebook SDK for Unity (Facebook.Unity), a sign-in service: Init succeeds, login
// succeeds (the access token is kept in PlayerPrefs, the device's storage, so a later run is still
// logged in), Graph API queries on "/me" are answered from the local data file
// Plugins/Facebook/profile.json (a profile and its friends in the Graph API's JSON shape, next to the
// assembly), and app requests and shares succeed. Each call prints what it did.
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public interface IGraphResult : IResult { Texture2D Texture { get; } }
	public interface ILoginResult : IResult { }
	public interface IAppRequestResult : IResult { }
	public interface IShareResult : IResult { }

	class Result : IGraphResult, ILoginResult, IAppRequestResult, IShareResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public string RawResult { get; set; }
		public Texture2D Texture { get; set; }
	}

	public static class FB
	{
		const string TokenKey = "FB.AccessToken";
		static int requests;

		/// <summary>
		/// A fixed id here, unlike the SDK, where AppId comes from the project's Facebook settings.
		/// </summary>
		public static string AppId { get { return "100000000000000"; } }

		public static bool IsLoggedIn { get { return PlayerPrefs.GetString(TokenKey, "") != ""; } }

		/// <summary>
		/// Calls onInitComplete at once, before Init returns, never calls onHideUnity and ignores
		/// authResponse, where the SDK calls onInitComplete only after its asynchronous
		/// initialization.
		/// </summary>
		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			Debug.Log("Facebook: initialized");
			if (onInitComplete != null) onInitComplete();
		}

		/// <summary>
		/// Does nothing here; the SDK logs an app-activation event.
		/// </summary>
		public static void ActivateApp() { }

		/// <summary>
		/// Always succeeds, with no dialog and every requested permission granted, where the SDK's
		/// login can be cancelled or fail.
		/// </summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			JsonData profile = Profile();
			JsonData raw = new JsonData();
			raw["user_id"] = profile["id"];
			raw["access_token"] = "stand-in-token-" + (string)profile["id"];
			raw["granted_permissions"] = new JsonData();
			raw["granted_permissions"].SetJsonType(JsonType.Array);
			if (permissions != null)
				foreach (string p in permissions) raw["granted_permissions"].Add(p);
			PlayerPrefs.SetString(TokenKey, (string)raw["access_token"]);
			Debug.Log("Facebook: logged in as " + (string)profile["name"]);
			if (callback != null) callback(new Result { RawResult = raw.ToJson() });
		}

		/// <summary>Answers "/me" and "/me?fields=a,b.sub(...),c(...)": the profile's named top-level
		/// fields (and its id, as the Graph API adds it). Other queries answer an error.</summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			// The blank 80 by 80 texture is set on every answer, while the SDK sets Texture only
			// when the response is an image; formData is ignored.
			Result result = new Result { Texture = new Texture2D(80, 80) };
			string path = query, fields = "id,name";
			int q = query.IndexOf('?');
			if (q >= 0)
			{
				path = query.Substring(0, q);
				foreach (string arg in query.Substring(q + 1).Split('&'))
					if (arg.StartsWith("fields=")) fields = arg.Substring(7);
			}
			if (method != HttpMethod.GET || path.TrimEnd('/') != "/me")
				result.Error = "Facebook stand-in answers only GET /me queries, not " + method + " " + query;
			else
			{
				JsonData profile = Profile(), answer = new JsonData();
				answer.SetJsonType(JsonType.Object);
				foreach (string field in TopLevelFields(fields))
					if (profile.ContainsKey(field)) answer[field] = profile[field];
				answer["id"] = profile["id"];
				result.RawResult = answer.ToJson();
			}
			Debug.Log("Facebook: GET " + query + (result.Error != null ? " failed: " + result.Error : ""));
			if (callback != null) callback(result);
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
			int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			JsonData raw = new JsonData();
			raw["request"] = (++requests).ToString();
			Debug.Log("Facebook: app request sent: " + message);
			if (callback != null) callback(new Result { RawResult = raw.ToJson() });
		}

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			Debug.Log("Facebook: link shared: " + contentURL);
			if (callback != null) callback(PostResult());
		}

		public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "",
			Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
		{
			Debug.Log("Facebook: feed post: " + linkName + " - " + linkCaption + " " + link);
			if (callback != null) callback(PostResult());
		}

		static Result PostResult()
		{
			JsonData raw = new JsonData();
			raw["postId"] = (string)Profile()["id"] + "_" + (++requests);
			return new Result { RawResult = raw.ToJson() };
		}

		static JsonData Profile()
		{
			return JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Plugins", "Facebook", "profile.json")));
		}

		// "id,picture.height(80).width(80),friends.fields(id,name)" -> id, picture, friends
		static List<string> TopLevelFields(string fields)
		{
			List<string> names = new List<string>();
			int depth = 0, start = 0;
			for (int i = 0; i <= fields.Length; i++)
			{
				char c = i < fields.Length ? fields[i] : ',';
				if (c == '(') depth++;
				else if (c == ')') depth--;
				else if (c == ',' && depth == 0)
				{
					string part = fields.Substring(start, i - start).Trim();
					int end = part.IndexOfAny(new[] { '.', '(' });
					names.Add(end < 0 ? part : part.Substring(0, end));
					start = i + 1;
				}
			}
			return names;
		}
	}
}
