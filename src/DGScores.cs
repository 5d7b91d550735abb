/*
 * Holds the leaderboard and achievement identifiers and wraps Google Play Games calls for them.
 * The show methods start a login when needed and subscribe a handler that unsubscribes itself once
 * the login succeeds, then opens the requested screen. Score and achievement reports are dropped
 * while no user is logged in.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
	
	public class DGScores
	{
		public static string	RANKING		= "YOUR_LEADERBOARD_ID";

		public static string 	LOGRO_1		= "YOUR_ACHIEVEMENT_ID_1";
		public static string 	LOGRO_2		= "YOUR_ACHIEVEMENT_ID_2";
		public static string 	LOGRO_3		= "YOUR_ACHIEVEMENT_ID_3";
		public static string 	LOGRO_4		= "YOUR_ACHIEVEMENT_ID_4";
		public static string 	LOGRO_5		= "YOUR_ACHIEVEMENT_ID_5";
		public static string 	LOGRO_6		= "YOUR_ACHIEVEMENT_ID_6";
		public static string 	LOGRO_7		= "YOUR_ACHIEVEMENT_ID_7";
		public static string 	LOGRO_8		= "YOUR_ACHIEVEMENT_ID_8";
		public static string 	LOGRO_9		= "YOUR_ACHIEVEMENT_ID_9";
		public static string 	LOGRO_10	= "YOUR_ACHIEVEMENT_ID_10";
		public static string 	LOGRO_11	= "YOUR_ACHIEVEMENT_ID_11";
		public static string 	LOGRO_12	= "YOUR_ACHIEVEMENT_ID_12";
		public static string 	LOGRO_13	= "YOUR_ACHIEVEMENT_ID_13";
		public static string 	LOGRO_14	= "YOUR_ACHIEVEMENT_ID_14";
		public static string 	LOGRO_15	= "YOUR_ACHIEVEMENT_ID_15";
		public static string 	LOGRO_16	= "YOUR_ACHIEVEMENT_ID_16";
		public static string 	LOGRO_17	= "YOUR_ACHIEVEMENT_ID_17";
		public static string 	LOGRO_18	= "YOUR_ACHIEVEMENT_ID_18";

		/// <summary>
		/// Set only by the login handlers, never reset here.
		/// </summary>
		public bool loggedIn = false;

		public void showRanking () {

			if(!GoogleGPGS.Instance().IsUserLoggedIn()){
				Debug.Log("EL USUARIO NO ESTA IDENTIFICADO EN GOOGLE PLAY GAMES SERVICES");
				GoogleGPGS.Instance().Login();
				// Handlers are added after each call to this method, so this method subscribes
				// again every time it runs while logged out.
				GoogleGPGSAgent.OnUserFailedToLogIn += OnUserFailedToLogin;
				GoogleGPGSAgent.OnUserLoggedIn += OnUserLoggedInRanking;
			}else
			{
				Debug.Log("EL USUARIO SI ESTA IDENTIFICADO EN GOOGLE PLAY GAMES SERVICES");
				GoogleGPGS.Instance().ShowLeaderboard(RANKING);
			}
		}

		GameCenterPlatform GCP;
		public void showAchievements () {

			if(!GoogleGPGS.Instance().IsUserLoggedIn()){
				Debug.Log("EL USUARIO NO ESTA IDENTIFICADO EN GOOGLE PLAY GAMES SERVICES");
				GoogleGPGSAgent.OnUserFailedToLogIn += OnUserFailedToLogin;
				GoogleGPGS.Instance().Login();
				GoogleGPGSAgent.OnUserLoggedIn += OnUserLoggedInAchievements;
			}else
			{
				Debug.Log("EL USUARIO SI ESTA IDENTIFICADO EN GOOGLE PLAY GAMES SERVICES");
				GoogleGPGS.Instance().ShowAchievements();
			}
		}
		
		private	void OnInitializationCompleted() {
			if(!GoogleGPGS.Instance().IsUserLoggedIn()){
				GoogleGPGS.Instance().Login();
			}
		}

		void OnUserLoggedInRanking() {
			Debug.Log("OnUserLoggedInRanking() -> LOGIN GOOGLE PlAY GAMES SERVICES");
			loggedIn = true;
			GoogleGPGSAgent.OnUserLoggedIn -= OnUserLoggedInRanking;
			GoogleGPGS.Instance().ShowLeaderboard(RANKING);
		}

		void OnUserLoggedInAchievements()
		{
			Debug.Log("OnUserLoggedInRanking() -> LOGIN GOOGLE PlAY GAMES SERVICES");
			loggedIn = true;
			GoogleGPGSAgent.OnUserLoggedIn -= OnUserLoggedInAchievements;
			GoogleGPGS.Instance().ShowAchievements();
		}

		/// <summary>
		/// Every reported failure starts another login attempt, and this handler is never
		/// unsubscribed.
		/// </summary>
		void OnUserFailedToLogin(string e)
		{
			Debug.Log("OnUserFailedToLogin() -> ERROR EN LOGIN " + e);
			GoogleGPGS.Instance().Login();
		}

		public void reportScore (long scoreToReport) {
			if(GoogleGPGS.Instance().IsUserLoggedIn()){
				GoogleGPGS.Instance().SubmitScore(RANKING,scoreToReport);
			}
			
		}

		/// <summary>
		/// Unlocks only when a user is logged in. The call is not queued for later otherwise.
		/// </summary>
		public void reportAchievement (string logroID) {
			Debug.Log("\t reportAchievement(" + logroID + ")");
			if(GoogleGPGS.Instance().IsUserLoggedIn()){
				GoogleGPGS.Instance().UnlockAchievement(logroID);
			}
		}
	}
