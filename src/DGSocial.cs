/*
 * Sends share messages to Facebook and Twitter. The constructor starts the Facebook SDK.
 * postFacebook posts a feed entry when a user is logged in; otherwise it stores the message, logs
 * in, and Callback posts it once the login reply arrives. postTwitter adds FeedActionLink to the
 * message and opens the tweet sheet only when the bridge reports Twitter is available.
 */
using System;
using UnityEngine;

public class DGSocial : UnityEngine.Object
{
	public bool isInit = false;

	public string 	AppId 				= "YOUR_FACEBOOK_APP_ID";
	public string 	FeedToId 			= string.Empty;
	public string 	FeedLink 			= "http://www.toymaker.example";
	public string 	FeedLinkName 		= "City Racing Game";
	public string 	FeedLinkCaption 	= string.Empty;
	public string 	FeedLinkDescription	= string.Empty;
	public string 	FeedPicture 		= "http://apps.toymaker.example/cityracing/facebook200x200.png";
	public string 	Redirect 			= "http://apps.toymaker.example/redirect.html";
	public string	FeedMediaSource 	= string.Empty;
	public string	FeedActionName 		= "Jugar";
	public string	FeedActionLink 		= "http://www.toymaker.example";
	public string	FeedReference		= string.Empty;

	/// <summary>
	/// Message waiting for a login. Once it is posted it is cleared, so the feed's own Callback
	/// does not post it twice.
	/// </summary>
	string nextMensaje = string.Empty;
	
	public DGSocial ()
	{ 

		// isInit stays false until the SDK calls OnInitComplete.
		FB.Init (OnInitComplete, OnHideUnity,null);

	}
	
	public	void		OnInitComplete () {
		
		Debug.Log ("OnInitComplete");
		
		isInit = true;
	}
	
	public	void		OnHideUnity(bool isGameShown){
		
		Debug.Log ("OnHideUnity -> isGameShown -> " + isGameShown);
	}
	
	public void Login () {
		
		FB.Login(string.Empty, Callback);
		
	}
	
	void Callback (FBResult result) {

		Debug.Log("CALLBACK ->" + result.Text);
		if(nextMensaje != string.Empty)
		{
			postFacebook(nextMensaje);
		}
	}

	public void postFacebook(string mensaje)
	{

		if(FB.IsLoggedIn)
		{
			nextMensaje = string.Empty;
			string link = FeedLink;
			string actionLink = FeedActionLink;
			FB.Feed(string.Empty, link, FeedLinkName, FeedLinkCaption, mensaje, FeedPicture, string.Empty, FeedActionName, actionLink,string.Empty, null,Callback);
		}
		else
		{
			nextMensaje = mensaje;
			Login ();
		}
	}

	public void postTwitter(string mensaje)
	{
		// FeedActionLink is added after a space, at the end of the message text.
		mensaje += " " + FeedActionLink;

		if (TwitterBridge.isTweeterAvailable())
		{
			TwitterBridge.showTwitterFeed(mensaje);
		}
	}

}
