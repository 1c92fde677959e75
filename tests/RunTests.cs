/*
 * Holds the shared helpers for the other test classes, plus gameplay tests for scoring, traps, the
 * game-over board, jump speed, the shield and a repeated game over. Logged swaps Console.Out for a
 * StringWriter around an action, so every Debug.Log from the stubs lands in the returned string.
 * GameOver wraps taps and frame steps in that capture. The tests then compare the log, the
 * Scenes.Show dump and live component state.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
    /// <summary>
    /// From the login scene through the menu's Play button into a new gameplay scene, once the
    /// 30 s banner window of an earlier test's game over has run out.
    /// </summary>
    internal static void ToGameplay()
    {
        Scenes.Start();
        Scenes.Wait(31);
        Scenes.Click("PlayBtn");
        // Half a second after the click is past the 0.28 to 0.32 s scene switch.
        Scenes.Wait(0.5f);
    }

    internal static void Taps(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Scenes.Touch();
            // Taps come 0.3 s apart.
            Scenes.Wait(0.3f);
        }
    }

    /// <summary>Taps, then waits for the game over and its board; returns the log.</summary>
    internal static string GameOver(int taps)
    {
        return Logged(() =>
        {
            Taps(taps);
            // Steps at most 1000 frames looking for the game-over state, so a run that never ends
            // stops the loop instead of hanging. The 3 s wait then lets the board appear.
            for (int i = 0; i < 1000 && GameManager.instance.state != GameManager.GameStates.gameover; i++)
                Scenes.Step();
            Scenes.Wait(3);
        });
    }

    /// <summary>What the game logs while the action runs.</summary>
    internal static string Logged(Action action)
    {
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        // The finally restores the real console even when the action throws, so later output does
        // not keep going into a discarded writer.
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    static float Height() { return PlayerController.instance.transform.position.y; }

    [Fact]
    public void TapsLiftThePlayerThroughAGetpointThatScores()
    {
        ToGameplay();
        // Before the first tap the tutorial is shown and the player's body is kinematic.
        Assert.Contains("Tutorial", Scenes.Show());
        Assert.True(PlayerController.instance.playerRigidbody.isKinematic);
        // The first tap clears the tutorial, frees the body and leaves at least one
        // auto-destroying object behind.
        Taps(1);
        Assert.DoesNotContain("Tutorial", Scenes.Show());
        Assert.False(PlayerController.instance.playerRigidbody.isKinematic);
        Assert.NotEmpty(Scenes.All<ToolAutoDestroy>());
        // The second tap scores 1 and plays the point sound.
        Taps(1);
        Assert.Equal(1, GameManager.instance.score);
        Assert.Contains("Score: \"1\"", Scenes.Show());
        Assert.True(SoundsController.instance.getPoint_Sound.isPlaying);
        Assert.Equal(1, PlayerController.instance.myAvatar.GetAnimator(0).GetInteger("state"));
        // The camera follows about 2.4 above the player, within 0.2.
        Assert.True(Height() > 4 && Math.Abs(Camera().position.y - Height() - 2.4f) < 0.2f);
    }

    static Transform Camera() { return PlayerController.instance.myCam.transform; }

    [Fact]
    public void TrapsLeftBelowAreReplacedAboveAndAShieldGoesThroughAHammer()
    {
        ToGameplay();
        // A shield is placed 0.2 ahead, and the left hammer is moved onto its parent's origin so
        // the player must pass it.
        TrapCreator.instance.CreateShieldBubble(0.2f);
        GameObject hammer = GameObject.Find("hammer_left");
        hammer.transform.localPosition = Vector3.zero;
        // After six taps the game is still playing and the hammer is disabled, so the shield
        // carried the player through it.
        Taps(6);
        Assert.Equal(GameManager.GameStates.playing, GameManager.instance.state);
        Assert.False(hammer.activeSelf);
        float highest = TrapCreator.instance.HighestTrap.transform.position.y;
        // Traps respawn 7 apart from 19, so the highest sits at 26, 33 and so on; three trap
        // controllers are alive at once.
        Assert.True(highest > 19 && (highest - 19) % 7 == 0);
        Assert.Equal(3, Scenes.All<TrapController>().Count());
    }

    [Fact]
    public void AGameOverShowsTheBoardAndSavesTheBest()
    {
        ToGameplay();
        string log = GameOver(2);
        string show = Scenes.Show();
        Assert.Contains("ScoreEnd: \"Score: 1\"", show);
        Assert.Contains("BestEnd: \"Best: 1\"", show);
        Assert.Contains("HighScoreButtons", show);
        Assert.DoesNotContain("NormalButtons", show);
        Assert.Contains("NewHighScore", show);
        // Each entry is a regular expression for Assert.Matches, so \d+ accepts any banner id.
        foreach (string line in new[] { "crash plays", @"banner \d+ shown", "score 1 submitted", "FIRST_PLAY_ID unlocked", "vibrate" })
            Assert.Matches(line, log);
        float ground = PlayerController.instance.groundObj.position.y;
        // After the crash the player lies below the ground, with the camera 5.71 above it, within
        // 0.01.
        Assert.True(Height() < ground && Math.Abs(Camera().position.y - ground - 5.71f) < 0.01f);

        Scenes.Click("RestartBtn");
        Scenes.Wait(0.5f);
        // A second game scoring 0 keeps the best at 1 and shows the normal buttons instead of the
        // high-score ones.
        GameOver(1);
        show = Scenes.Show();
        Assert.Contains("ScoreEnd: \"Score: 0\"", show);
        Assert.Contains("BestEnd: \"Best: 1\"", show);
        Assert.Contains("NormalButtons", show);
        Assert.DoesNotContain("HighScoreButtons", show);
        Assert.DoesNotContain("NewHighScore", show);
    }

    [Fact]
    public void ATapSpeedDependsOnTheShieldAndTheFall()
    {
        ToGameplay();
        PlayerController player = PlayerController.instance;
        // Before the first tap the force call leaves the vertical speed at 0.
        player.PlayerAddForce();
        Assert.Equal(0f, player.playerRigidbody.velocity.y);
        Taps(1);
        // In play a tap sets 9.64 upward. While falling it is 9.64 / 1.2, about 8.033, and with
        // the shield 9.64 × 2.5 = 24.1.
        player.PlayerAddForce();
        Assert.Equal(9.64f, player.playerRigidbody.velocity.y, 3);
        player.playerRigidbody.velocity = Vector2.up * -1;
        player.PlayerAddForce();
        Assert.Equal(9.64f / 1.2f, player.playerRigidbody.velocity.y, 3);
        player.isShield_bubble = true;
        player.PlayerAddForce();
        Assert.Equal(9.64f * 2.5f, player.playerRigidbody.velocity.y, 3);
    }

    [Fact]
    public void TheShieldLastsLongerWithTheAvatarBonusThenFlickersOut()
    {
        ToGameplay();
        // Avatar 3 is selected for its longer shield.
        GameStatesSave.UpdateAvatarIndex(3);
        TrapCreator.instance.CreateShieldBubble(0.2f);
        Scenes.Touch();
        Scenes.Wait(7.1f);
        // A speed above 23.5 means the shielded 24.1 is still applied 7.1 s after the pickup.
        Assert.True(PlayerController.instance.playerRigidbody.velocity.y > 23.5f);
        Assert.True(PlayerController.instance.shield_bubble.gameObject.activeSelf);
        // By 10.4 s the shield has flickered out and is hidden.
        Scenes.Wait(3.3f);
        Assert.False(PlayerController.instance.isShield_bubble);
        Assert.False(PlayerController.instance.shield_bubble.gameObject.activeSelf);
    }

    [Fact]
    public void ASecondShieldRestartsTheTimer()
    {
        ToGameplay();
        TrapCreator.instance.CreateShieldBubble(0.2f);
        Scenes.Touch();
        Scenes.Wait(5);
        // Moving a second shield onto the player at 5 s restarts the timer, so the shield still
        // holds 8.1 s after the first pickup.
        GameObject.Find("shield_bubble(Clone)").transform.position = PlayerController.instance.transform.position;
        Scenes.Wait(3.1f);
        Assert.True(PlayerController.instance.playerRigidbody.velocity.y > 23.5f);
        Assert.True(PlayerController.instance.shield_bubble.gameObject.activeSelf);
    }

    [Fact]
    public void GameOverHappensOnce()
    {
        ToGameplay();
        Taps(1);
        int banners = TorritiaNativeAndroidPlugin.timeCallBanner;
        // Two GameOver calls count once: one interstitial counter step and one banner call.
        GameManager.instance.GameOver();
        GameManager.instance.GameOver();
        Scenes.Wait(3);
        Assert.Equal(1, PlayerPrefs.GetInt("TimeShowInterstitial00"));
        Assert.Equal(banners + 1, TorritiaNativeAndroidPlugin.timeCallBanner);
    }
}
