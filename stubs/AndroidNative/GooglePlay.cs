// Stand-in for the Android plug-in's Play Games service (no Play Games server here): connect
// always succeeds; achievements and best scores are kept in memory; a UI that would open is
// logged.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public enum GPAchievementState { STATE_UNLOCKED }

public class GPAchievement
{
    public GPAchievementState state;
}

public class GooglePlayConnectionResult
{
    public int code;
    public bool IsSuccess { get { return code == 0; } }
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
    public static GPConnectionState state = GPConnectionState.STATE_DISCONNECTED;

    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    public void connect()
    {
        state = GPConnectionState.STATE_CONNECTED;
        Debug.Log("Play Games: connected");
        // The result always comes at once with code 0, so every connect succeeds here. A real
        // sign-in finishes later and can fail.
        ActionConnectionResultReceived?.Invoke(new GooglePlayConnectionResult());
    }
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    readonly Dictionary<string, GPAchievement> achievements = new Dictionary<string, GPAchievement>();
    public readonly Dictionary<string, int> bestScores = new Dictionary<string, int>();

    public GPAchievement GetAchievement(string id)
    {
        return achievements.TryGetValue(id, out GPAchievement achievement) ? achievement : null;
    }

    public void UnlockAchievementById(string id)
    {
        achievements[id] = new GPAchievement { state = GPAchievementState.STATE_UNLOCKED };
        Debug.Log("Play Games: achievement " + id + " unlocked");
    }

    public void SubmitScoreById(string leaderboardId, int score)
    {
        bestScores[leaderboardId] = Math.Max(score, bestScores.GetValueOrDefault(leaderboardId));
        Debug.Log("Play Games: score " + score + " submitted to " + leaderboardId);
    }

    public void ShowLeaderBoardById(string leaderboardId) { Debug.Log("Play Games: leaderboard " + leaderboardId + " opens"); }

    public void ShowAchievementsUI() { Debug.Log("Play Games: achievements open"); }
}
