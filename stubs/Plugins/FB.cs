// Stand-in for the Facebook plug-in (FB, FBResult). Nothing goes on the network: sign-in
// completes on a later frame and a feed post is shown on the screen.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FBResult
{
	public string Text;
}

public static class FB
{
	public static bool IsLoggedIn { get; internal set; }

	public static void Init(Action onInitComplete, Action<bool> onHideUnity, string authResponse)
	{
		Player.later.Add(onInitComplete);
	}

	public static void Login(string scope, Action<FBResult> callback)
	{
		Player.later.Add(() => {
			IsLoggedIn = true;
			callback(new FBResult { Text = "logged in" });
		});
	}

	public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
		string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, Action<FBResult> callback)
	{
		Player.Shown.Add("facebook post: " + linkDescription + " [" + linkName + " " + link + "] " + actionName + " " + actionLink);
		callback(new FBResult { Text = "posted" });
	}
}
