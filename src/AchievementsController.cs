/*
 * Unlocks Google Play achievements and opens the achievements screen through the GooglePlayManager
 * singleton, but only while TorritiaNativeAndroidPlugin.connectedGooglePlay is set. The six public
 * Unlock methods differ only in the stored id they pass to one shared private path. That path
 * first checks the achievement's current state, so an achievement that is already unlocked is not
 * sent again.
 */
using UnityEngine;

public static class AchievementsController {

	static string achievementFirstPlay = "YOUR_ACHIEVEMENT_FIRST_PLAY_ID";

	static string achievementScore10 ="YOUR_ACHIEVEMENT_SCORE_10_ID";

	static string achievementShare10Times ="YOUR_ACHIEVEMENT_SHARE_10_TIMES_ID";

	static string achievementGoodPlayer ="YOUR_ACHIEVEMENT_GOOD_PLAYER_ID";

	static string achievementMasterGame ="YOUR_ACHIEVEMENT_MASTER_GAME_ID";

	static string achievementTheBestPlayers ="YOUR_ACHIEVEMENT_BEST_PLAYERS_ID";

	public static void ShowAchivements()
	{
		if (!TorritiaNativeAndroidPlugin.connectedGooglePlay) {
			return;
				}

		SA_Singleton<GooglePlayManager>.instance.ShowAchievementsUI ();
	}

	/// <summary>
	/// Both guards must pass: nothing is sent while disconnected, and nothing is sent for an id
	/// whose state is already unlocked.
	/// </summary>
	static void UnlockAchivementByID(string id)
	{           
		if (!TorritiaNativeAndroidPlugin.connectedGooglePlay) {
				return;
		}

		if(CheckAchivementsCanUnlock(id))
		{
			SA_Singleton<GooglePlayManager>.instance.UnlockAchievementById (id);
		}	
	}

	public static void UnlockFirstPlay()
	{			
		UnlockAchivementByID (achievementFirstPlay);
	}

	public static void UnlockScore10()
	{
		UnlockAchivementByID (achievementScore10);			
	}

	public static void UnlockShare10Times()
	{		
		UnlockAchivementByID (achievementShare10Times);
	}

	public static void UnlockGoodPlayer()
	{		
		UnlockAchivementByID (achievementGoodPlayer);			
	}

	public static void UnlockMasterGame()
	{
		UnlockAchivementByID (achievementMasterGame);
	}

	public static void UnlockBestPlayers()
	{
		UnlockAchivementByID (achievementTheBestPlayers);
	}

	
	static bool CheckAchivementsCanUnlock(string id)
	{
		GPAchievement achivement = SA_Singleton<GooglePlayManager>.instance.GetAchievement (id);
		// If the manager returns no achievement for the id, it counts as unlockable, so the unlock
		// request is still sent.
		if (achivement != null) {

						return !(achivement.state == GPAchievementState.STATE_UNLOCKED);
				}
		return true;
	}

}
