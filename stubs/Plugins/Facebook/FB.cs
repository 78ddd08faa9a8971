// Stands in for the Facebook SDK sign-in (FB): the identity is the setting FACEBOOK_IDENTITY="id;name;email"; none cancels the login.
using System;
using System.Collections.Generic;
using System.Text.Json;

public class FBResult
{
	public string Error; // null on success
	public string Text;  // API: the answer's JSON text
}

public static class FB
{
	static bool initialized;
	static string userName, userEmail;

	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; } = string.Empty;

	public static void Init(Action onInitComplete)
	{
		initialized = true;
		if (onInitComplete != null) onInitComplete();
	}

	// scope is accepted as asked; the stand-in grants the profile and email of the set identity.
	public static void Login(string scope, Action<FBResult> callback)
	{
		FBResult result = new FBResult();
		string[] id = (Environment.GetEnvironmentVariable("FACEBOOK_IDENTITY") ?? "").Split(';');
		if (!initialized) result.Error = "FB.Init has not been called";
		else if (id.Length != 3 || id[0].Trim() == "") result.Error = "Login cancelled";
		else
		{
			UserId = id[0].Trim(); userName = id[1].Trim(); userEmail = id[2].Trim();
			IsLoggedIn = true;
		}
		if (callback != null) callback(result);
	}

	// Answers "/me" (any fields asked) with the signed-in user's id, name and email.
	public static void API(string query, Action<FBResult> callback)
	{
		FBResult result = new FBResult();
		if (!IsLoggedIn) result.Error = "Not logged in";
		else if (query.Split('?')[0] != "/me") result.Error = "Unsupported query: " + query;
		else result.Text = JsonSerializer.Serialize(new Dictionary<string, string> { { "id", UserId }, { "name", userName }, { "email", userEmail } });
		if (callback != null) callback(result);
	}

	public static void Logout()
	{
		IsLoggedIn = false;
		UserId = string.Empty; userName = userEmail = null;
	}
}

namespace Facebook.MiniJSON
{
	// The SDK's JSON reader for answers: an object's fields as a dictionary (values as text).
	public static class Json
	{
		public static object Deserialize(string json)
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				Dictionary<string, object> fields = new Dictionary<string, object>();
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
					fields[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
				return fields;
			}
		}
	}
}
