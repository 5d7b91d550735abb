// Stand-in for the Twitter plug-in (TwitterBridge). Nothing goes on the network: the tweet is
// shown on the screen.
using UnityEngine;

public static class TwitterBridge
{
	public static bool isTweeterAvailable() { return true; }
	public static void showTwitterFeed(string message) { Player.Shown.Add("tweet: " + message); }
}
