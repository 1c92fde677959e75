using UnityEngine;

/// <summary>
/// The player's saved stats, kept in PlayerPrefs: high score, chosen avatar, share count, and for
/// 50, 100 and 200 the count of games whose score was more than that.
/// </summary>
public static class GameStatesSave {

	static int[] scoreCondistions = { 50, 100, 200 };

	public static int GetHighScore()
	{
		return PlayerPrefs.GetInt("HighScore", 0);
	}

	public static void UpdateHighScore(int score)
	{
		PlayerPrefs.SetInt("HighScore", score);
	}

	public static int GetAvatarIndex()
	{
		return PlayerPrefs.GetInt("AvatarIndex", 0);
	}

	public static void UpdateAvatarIndex(int index)
	{
		PlayerPrefs.SetInt("AvatarIndex", index);
	}

	public static int GetTimeShareFaceBook()
	{
		return PlayerPrefs.GetInt("TimeShareFaceBook", 0);
	}

	public static void UpdateTimeShareFaceBook()
	{
		PlayerPrefs.SetInt("TimeShareFaceBook", GetTimeShareFaceBook() + 1);

		if (GetTimeShareFaceBook() >= 10)
			AchievementsController.UnlockShare10Times();
	}

	public static int GetTimeScoreMoreThanCondistion(int condistion)
	{
		return PlayerPrefs.GetInt("TimeScoreMoreThan" + condistion, 0);
	}

	/// <summary>
	/// Counts one game for each of 50, 100 and 200 that the score is more than.
	/// </summary>
	public static void UpdateTimeScoreMoreThanCondistion(int score)
	{
		foreach (int condistion in scoreCondistions)
		{
			if (score > condistion)
				PlayerPrefs.SetInt("TimeScoreMoreThan" + condistion, GetTimeScoreMoreThanCondistion(condistion) + 1);
		}
	}
}
