// Stand-in for the Facebook SDK: signs in as the user in the environment variable FB_USER ("id:name");
// with none set, the player cancels. "/me" answers that user; the like query answers an empty list.
using System;
using Facebook;

public enum HttpMethod
{
	GET,
}

public class FBResult
{
	public string Text;
	public string Error;
}

public static class FB
{
	public static string UserId = "";
	public static bool IsLoggedIn;

	public static void Init(InitDelegate onInitComplete)
	{
		onInitComplete();
	}

	public static void Login(string scope, FacebookDelegate callback)
	{
		string[] user = (Environment.GetEnvironmentVariable("FB_USER") ?? "").Split(':');
		IsLoggedIn = user.Length == 2 && user[0] != "";
		UserId = IsLoggedIn ? user[0] : "";
		callback(new FBResult { Text = IsLoggedIn ? "{\"user_id\":\"" + UserId + "\"}" : "{\"cancelled\":true}" });
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback)
	{
		if (!IsLoggedIn)
		{
			callback(new FBResult { Error = "not logged in" });
		}
		else if (query == "/me")
		{
			string name = Environment.GetEnvironmentVariable("FB_USER").Split(':')[1];
			callback(new FBResult { Text = System.Text.Json.JsonSerializer.Serialize(new { id = UserId, name = name }) });
		}
		else if (query.StartsWith("/me/likes/"))
		{
			callback(new FBResult { Text = "{\"data\":[]}" });
		}
		else
		{
			callback(new FBResult { Error = "unknown query " + query });
		}
	}
}
