/*
 * Static methods record leaderboard, achievement and interstitial requests in public static
 * fields, and Awake resets every field to zero or false. Nothing in this class clears a flag after
 * Awake or carries out a request.
 */
using UnityEngine;

public class JCBridge : MonoBehaviour {

	public static int inAppRequest;
	public static int inAppResponse;

	public static int lbNumber;
	public static int lbScore;
	public static bool lbLaunch;
	public static bool achLaunch;

	public static bool interstitialLaunch;


	void Awake () {
		inAppRequest=0;
		inAppResponse=0;
		lbNumber=0;	
		lbScore=0;
		lbLaunch=false;
		achLaunch=false;
		interstitialLaunch=false;
	}

	/// <summary>
	/// Only stores the two values; a later call overwrites the earlier pair rather than queuing it.
	/// </summary>
	public static void SubmitScore(int leaderboardSerialNumberInUltimateMobileSettings, int leaderboardScoreToBeSubmitted)
	{
		lbNumber = leaderboardSerialNumberInUltimateMobileSettings;
		lbScore = leaderboardScoreToBeSubmitted;
	}

	public static void LaunchLeaderboards()
	{
		lbLaunch = true;
	}

	public static void LaunchAchievements()
	{
		achLaunch = true;
	}

	public static void LaunchAdInterstitial()
	{
		interstitialLaunch = true;
	}
}
