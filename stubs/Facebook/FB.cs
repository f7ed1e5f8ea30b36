// Stand-in for the Facebook SDK (sign-in and social graph service). It answers on the graph file
// named by FB_GRAPH, which login, app requests, shares and score posts change while the program
// runs; FB_LOGIN=cancel declines the login dialog and OFFLINE=1 answers every call with an error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook.Unity
{
	public enum HttpMethod { GET, POST, DELETE }

	public enum OGActionType { SEND, ASKFOR, TURN }

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}

	public interface IGraphResult : IResult
	{
		Texture2D Texture { get; }
	}

	public interface ILoginResult : IResult { }

	public interface IAppRequestResult : IResult { }

	public interface IShareResult : IResult { }

	class Result : IGraphResult, ILoginResult, IAppRequestResult, IShareResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; }
		public Texture2D Texture { get; set; }
		/// <summary>
		/// RawResult here is the dictionary serialized back to JSON; in the Facebook SDK it is the
		/// response text as received.
		/// </summary>
		public string RawResult { get { return Json.Serialize(ResultDictionary); } }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken;
		public List<string> Permissions;
	}

	public static class FB
	{
		static Dictionary<string, object> graph;
		static int requestCount;

		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		static bool Offline { get { return Application.internetReachability == NetworkReachability.NotReachable; } }

		static string Me { get { return (string)graph["me"]; } }

		/// <summary>Reads the graph from FB_GRAPH; with none, the graph holds only the player.</summary>
		public static void Init(string appId)
		{
			string file = Environment.GetEnvironmentVariable("FB_GRAPH");
			graph = (Dictionary<string, object>)Json.Deserialize(file == null ? "{ \"me\": \"1\", \"users\": { \"1\": \"Player\" } }" : File.ReadAllText(file));
			AccessToken.CurrentAccessToken = null;
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			Result result = new Result();
			if (Offline)
			{
				result.Error = "network unreachable";
			}
			else if (Environment.GetEnvironmentVariable("FB_LOGIN") == "cancel")
			{
				result.Cancelled = true;
			}
			else
			{
				// Every requested permission is granted without any dialog here, while the SDK
				// shows the login dialog and grants only what the player accepts.
				AccessToken.CurrentAccessToken = new AccessToken { Permissions = new List<string>(permissions) };
			}
			Console.WriteLine("[facebook] login " + (result.Error ?? (result.Cancelled ? "declined" : "accepted by " + Name(Me))));
			// The callback runs before this method returns, whereas the SDK answers later, once
			// the dialog or the network does.
			callback(result);
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
			Console.WriteLine("[facebook] logged out");
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
		{
			Result result = new Result();
			try
			{
				result.ResultDictionary = Answer(query, method, formData, result);
			}
			catch (ArgumentException e)
			{
				result.Error = e.Message;
			}
			callback(result);
		}

		static Dictionary<string, object> Answer(string query, HttpMethod method, IDictionary<string, string> form, Result result)
		{
			if (Offline || !IsLoggedIn)
			{
				throw new ArgumentException(Offline ? "network unreachable" : "not logged in");
			}
			string path = query.Split('?')[0].Trim('/');
			string[] parts = path.Split('/');
			List<object> data = new List<object>();
			if (path == "me")
			{
				return User(Me);
			}
			else if (path == "me/friends" || path == "me/invitable_friends")
			{
				// Friends who play the game, or for invitable_friends those who don't.
				foreach (string id in List("friends"))
				{
					if (List("players").Contains(id) == (path == "me/friends"))
					{
						data.Add(new Dictionary<string, object> { { "id", id }, { path == "me/friends" ? "name" : "first_name", Name(id) } });
					}
				}
			}
			else if (path == "app/scores")
			{
				Dictionary<string, object> scores = Table("scores");
				foreach (string id in scores.Keys.Where(id => id == Me || List("friends").Contains(id)).OrderByDescending(id => Convert.ToInt64(scores[id])))
				{
					data.Add(new Dictionary<string, object> { { "score", scores[id] }, { "user", User(id) } });
				}
			}
			else if (path == "me/apprequests")
			{
				data.AddRange(List("requests").Cast<Dictionary<string, object>>().Where(r => (string)r["to"] == Me).Select(Request));
			}
			else if (path == "me/scores" && method == HttpMethod.POST)
			{
				Table("scores")[Me] = long.Parse(form["score"]);
				Console.WriteLine("[facebook] score " + form["score"] + " posted");
				return new Dictionary<string, object> { { "success", true } };
			}
			else if (parts.Length == 2 && parts[1] == "picture")
			{
				// The picture is a blank texture here, unlike the SDK, which downloads the user's
				// image.
				result.Texture = new Texture2D(128, 128) { name = "picture of " + Name(parts[0]) };
				return new Dictionary<string, object>();
			}
			else
			{
				Dictionary<string, object> request = List("requests").Cast<Dictionary<string, object>>().FirstOrDefault(r => (string)r["id"] == path);
				if (request == null)
				{
					throw new ArgumentException("unknown path " + path);
				}
				if (method == HttpMethod.DELETE)
				{
					List("requests").Remove(request);
					return new Dictionary<string, object> { { "success", true } };
				}
				return Request(request);
			}
			return new Dictionary<string, object> { { "data", data } };
		}

		public static void AppRequest(string message, OGActionType? actionType, string objectId, IEnumerable<string> to, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			Send(message, to, null, new Dictionary<string, object> { { "id", objectId }, { "type", actionType.ToString().ToLower() } }, callback);
		}

		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds, int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			Send(message, to, filters == null ? null : filters.FirstOrDefault() as string, null, callback);
		}

		/// <summary>
		/// The request dialog: it sends to the friends given, or with none given the player picks
		/// every friend the filter lets through (app_users: friends who play, app_non_users: those
		/// who don't); with nobody to send to, it is cancelled.
		/// </summary>
		static void Send(string message, IEnumerable<string> to, string filter, Dictionary<string, object> attached, FacebookDelegate<IAppRequestResult> callback)
		{
			Result result = new Result();
			List<string> recipients = to != null ? to.ToList() : List("friends").Cast<string>().Where(id => filter == null || List("players").Contains(id) == (filter == "app_users")).ToList();
			if (Offline || !IsLoggedIn)
			{
				result.Error = Offline ? "network unreachable" : "not logged in";
			}
			result.Cancelled = recipients.Count == 0;
			Console.WriteLine("[facebook] request \"" + message + "\" " + (result.Error ?? (result.Cancelled ? "cancelled" : "sent to " + string.Join(", ", recipients.Select(Name)))));
			if (result.Error == null)
			{
				foreach (string id in recipients)
				{
					Dictionary<string, object> request = new Dictionary<string, object> { { "id", "req" + ++requestCount }, { "from", Me }, { "to", id }, { "message", message } };
					if (attached != null)
					{
						request["object"] = attached;
					}
					List("requests").Add(request);
				}
			}
			result.ResultDictionary = new Dictionary<string, object> { { "to", recipients.Cast<object>().ToList() } };
			callback(result);
		}

		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
		{
			Result result = new Result();
			if (Offline)
			{
				result.Error = "network unreachable";
			}
			else
			{
				List("posts").Add(contentTitle + " " + contentDescription);
			}
			Console.WriteLine("[facebook] share " + (result.Error ?? "posted: " + contentTitle + " " + contentDescription + " " + contentURL));
			callback(result);
		}

		static Dictionary<string, object> Request(Dictionary<string, object> stored)
		{
			Dictionary<string, object> request = new Dictionary<string, object>(stored);
			request["from"] = User((string)stored["from"]);
			request["to"] = User((string)stored["to"]);
			return request;
		}

		static Dictionary<string, object> User(string id)
		{
			return new Dictionary<string, object> { { "id", id }, { "name", Name(id) } };
		}

		static string Name(string id)
		{
			object name;
			if (!Table("users").TryGetValue(id, out name))
			{
				throw new ArgumentException("unknown user " + id);
			}
			return (string)name;
		}

		static Dictionary<string, object> Table(string key)
		{
			if (!graph.ContainsKey(key))
			{
				graph[key] = new Dictionary<string, object>();
			}
			return (Dictionary<string, object>)graph[key];
		}

		static List<object> List(string key)
		{
			if (!graph.ContainsKey(key))
			{
				graph[key] = new List<object>();
			}
			return (List<object>)graph[key];
		}
	}
}
