using UnityEngine;

/// <summary>
/// Runs one game: the tutorial until the first touch, the run, and the game over. Awake
/// publishes this object as instance.
/// </summary>
public class GameManager : MonoBehaviour {

	public enum GameStates
	{
		tutorial,
		playing,
		gameover
	}

	public static GameManager instance;

	public GameStates state = GameStates.tutorial;

	public int score;

	public bool isGotHighScore;

	void Awake () {
		instance = this;
	}

	void Start()
	{
		TorritiaNativeAndroidPlugin.LogSceenToGoogleAnalytics("gameplay");
	}

	public int GetHighScore()
	{
		return GameStatesSave.GetHighScore();
	}

	public void GetPoint(int point)
	{
		score += point;
	}

	/// <summary>
	/// The first touch starts the run: the tutorial goes, the player's body turns dynamic and the
	/// last game over's banner hides. Every touch while playing is a jump.
	/// </summary>
	public void TouchOnScreen()
	{
		if (state == GameStates.tutorial)
		{
			state = GameStates.playing;

			GameUI.instance.HideTutorual();

			PlayerController.instance.gameObject.SendMessage("SetHumanIsActiveOrNot");

			TorritiaNativeAndroidPlugin.HideBanner();
		}

		PlayerController.instance.PlayerAddForce();
	}

	public void GameOver()
	{
		if (state == GameStates.gameover)
			return;

		state = GameStates.gameover;

		isGotHighScore = score > GameStatesSave.GetHighScore();

		if (isGotHighScore)
			GameStatesSave.UpdateHighScore(score);

		GameStatesSave.UpdateTimeScoreMoreThanCondistion(score);

		GameUI.instance.DoCameraEffectWhenGameOver();

		if (isGotHighScore)
		{
			GameUI.instance.ShowNewHideScoreEffect();
			TrapCreator.instance.CreateBubles();
		}

		GameUI.instance.ShowBtnWhenGameOver();

		TorritiaNativeAndroidPlugin.instance.RequestInterstitial();
		TorritiaNativeAndroidPlugin.ShowBanner();
		TorritiaNativeAndroidPlugin.SubmitScore("YOUR_LEADERBOARD_ID", score);

		AchievementsController.UnlockFirstPlay();
		if (score >= 10)
			AchievementsController.UnlockScore10();

		if (isVibrateState())
			Handheld.Vibrate();
	}

	/// <summary>
	/// Stored like AudioState: 0 for on and 1 for off, and a missing key reads as on.
	/// </summary>
	public static bool isVibrateState()
	{
		return PlayerPrefs.GetInt("VibrateState", 0) == 0;
	}

	public static void SetVibrateState(bool active)
	{
		PlayerPrefs.SetInt("VibrateState", active ? 0 : 1);
	}
}
