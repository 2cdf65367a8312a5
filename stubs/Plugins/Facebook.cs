// Stand-in for the Facebook Android plugin wrapper (not the real plugin): signs in only the local account of the settings FB_ID/FB_NAME, with the friends in FB_FRIENDS.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum FacebookSessionDefaultAudience
{
	NONE,
	ONLY_ME,
	FRIENDS,
	EVERYONE
}

// Settings, read at each call: FB_ID, FB_NAME (both needed to sign in), FB_EMAIL (none: /me has no email, as when it is declined), and
// FB_FRIENDS = "id:name:installed,…" (installed "1"/"true" marks a friend who plays; "0" or none does not).
public class FacebookAndroid
{
	static bool sessionOpen;
	static readonly List<object> permissions = new List<object>();

	public static void init()
	{
		Debug.Log("FacebookAndroid.init");
	}

	public static bool isSessionValid()
	{
		return sessionOpen;
	}

	public static string getAccessToken()
	{
		// A made-up token built from FB_ID, not one the Graph API accepts; the real plugin returns
		// the session's access token.
		return sessionOpen ? "local-token-" + Setting("FB_ID") : "";
	}

	/// <summary>
	/// No login screen: every asked permission is granted at once, where a real user could decline
	/// some.
	/// </summary>
	public static void loginWithReadPermissions(string[] permissions)
	{
		string id = Setting("FB_ID"), name = Setting("FB_NAME");
		if (id == "" || name == "")
		{
			Debug.Log("FacebookAndroid.loginWithReadPermissions: no local account (FB_ID, FB_NAME not set), no session");
			return;
		}
		sessionOpen = true;
		FacebookAndroid.permissions.Clear();
		Grant(permissions);
		Debug.Log("FacebookAndroid.loginWithReadPermissions: session opened for " + name + " (" + id + ")");
		PluginMessages.Post(FacebookManager.sessionOpened);
	}

	public static void logout()
	{
		sessionOpen = false;
		permissions.Clear();
		Debug.Log("FacebookAndroid.logout: session closed");
	}

	public static List<object> getSessionPermissions()
	{
		return new List<object>(permissions);
	}

	/// <summary>
	/// Grants all asked permissions without asking the user; the audience is only logged.
	/// </summary>
	public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
	{
		if (!sessionOpen)
		{
			Debug.Log("FacebookAndroid.reauthorizeWithPublishPermissions: no session");
			return;
		}
		Grant(permissions);
		Debug.Log("FacebookAndroid.reauthorizeWithPublishPermissions: granted " + string.Join(",", permissions) + " for " + defaultAudience);
		PluginMessages.Post(FacebookManager.reauthorizationSucceeded);
	}

	/// <summary>
	/// Nothing goes to the Graph API: the method and parameters are ignored, and only me and
	/// friends paths get an answer, built from the settings.
	/// </summary>
	public static void graphRequest(string graphPath, string httpMethod, Dictionary<string, string> parameters)
	{
		Debug.Log("FacebookAndroid.graphRequest " + httpMethod + " " + graphPath);
		if (!sessionOpen)
		{
			PluginMessages.Post(() => FacebookManager.graphRequestFailed("graphRequest " + graphPath + ": no open session"));
			return;
		}
		string path = (graphPath ?? "").Split('?')[0].Trim('/').ToLowerInvariant();
		object result;
		if (path == "me") result = Me();
		else if (path.Contains("friends")) result = Friends();
		else
		{
			PluginMessages.Post(() => FacebookManager.graphRequestFailed("graphRequest " + graphPath + ": the stand-in answers only me and me/friends"));
			return;
		}
		PluginMessages.Post(() => FacebookManager.graphRequestCompleted(result));
	}

	/// <summary>
	/// Every dialog fails, where the real plugin shows it to the user.
	/// </summary>
	public static void showDialog(string dialogType, Dictionary<string, string> parameters)
	{
		Debug.Log("FacebookAndroid.showDialog " + dialogType + ": no dialogs here");
		PluginMessages.Post(() => FacebookManager.dialogFailed("The " + dialogType + " dialog is not available"));
	}

	static void Grant(string[] asked)
	{
		if (asked == null) return;
		foreach (string permission in asked)
			if (!permissions.Contains(permission)) permissions.Add(permission);
	}

	static string Setting(string name)
	{
		return (Environment.GetEnvironmentVariable(name) ?? "").Trim();
	}

	static Hashtable Me()
	{
		string name = Setting("FB_NAME");
		string[] words = name.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		Hashtable me = new Hashtable();
		me["id"] = Setting("FB_ID");
		me["name"] = name;
		me["first_name"] = words.Length > 0 ? words[0] : "";
		if (Setting("FB_EMAIL") != "") me["email"] = Setting("FB_EMAIL");
		return me;
	}

	// Each friend is {"id", "name"}, plus "installed" = true only for one who plays (GameData counts the keys).
	static Hashtable Friends()
	{
		ArrayList data = new ArrayList();
		foreach (string entry in Setting("FB_FRIENDS").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
		{
			string[] parts = entry.Split(':');
			Hashtable friend = new Hashtable();
			friend["id"] = parts[0].Trim();
			friend["name"] = parts.Length > 2 ? string.Join(":", parts, 1, parts.Length - 2).Trim() : parts.Length == 2 ? parts[1].Trim() : parts[0].Trim();
			string installed = parts.Length > 2 ? parts[parts.Length - 1].Trim() : "";
			if (installed == "1" || string.Equals(installed, "true", StringComparison.OrdinalIgnoreCase)) friend["installed"] = true;
			data.Add(friend);
		}
		Hashtable result = new Hashtable();
		result["data"] = data;
		return result;
	}
}

public class FacebookManager : MonoBehaviour
{
	public static event Action sessionOpenedEvent;
	public static event Action<object> graphRequestCompletedEvent;
	public static event Action<string> graphRequestFailedEvent;
	public static event Action reauthorizationSucceededEvent;
	public static event Action<string> dialogCompletedWithUrlEvent;
	public static event Action<string> dialogFailedEvent;

	// The receivers below are called by the stand-in's own answers (on a later frame) and otherwise only by tests: the native plugin is not here.
	public static void sessionOpened()
	{
		if (sessionOpenedEvent != null) sessionOpenedEvent();
	}

	public static void graphRequestCompleted(object result)
	{
		if (graphRequestCompletedEvent != null) graphRequestCompletedEvent(result);
	}

	public static void graphRequestFailed(string error)
	{
		if (graphRequestFailedEvent != null) graphRequestFailedEvent(error);
	}

	public static void reauthorizationSucceeded()
	{
		if (reauthorizationSucceededEvent != null) reauthorizationSucceededEvent();
	}

	public static void dialogCompletedWithUrl(string url)
	{
		if (dialogCompletedWithUrlEvent != null) dialogCompletedWithUrlEvent(url);
	}

	public static void dialogFailed(string error)
	{
		if (dialogFailedEvent != null) dialogFailedEvent(error);
	}
}
