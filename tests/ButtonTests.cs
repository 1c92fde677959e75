/*
 * Plays through scenes with the Scenes and RunTests helpers and checks what the game-over board's
 * buttons and the ad and achievement paths do. The checks cover the share counter and its
 * achievement, the press pulse, the banner's reuse window, the Play Games gate and the
 * interstitial cadence. Most tests reach a game over through RunTests.ToGameplay and
 * RunTests.GameOver. They then read the captured console log, GameStatesSave counters and the ad
 * and analytics singletons.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ButtonTests
{
    [Fact]
    public void ShareFromTheBoardSendsTheBestScoreAndCountsIt()
    {
        RunTests.ToGameplay();
        // Two taps end with a score of 1, so the share text below carries 1 and the board counts
        // as a best.
        RunTests.GameOver(2);
        string log = RunTests.Logged(() => Scenes.Click("FacebookBtn"));
        Assert.Contains("Check out my score! 1 Times Up", log);
        Assert.Contains("app 'facebook.katana'", log);
        Assert.Contains("BigHeroUpShareFB/ShareFB/BigHeroUpShare ShareFB", AndroidGoogleAnalytics.instance.events);
        // The first share from the board takes the saved share count from 0 to 1.
        Assert.Equal(1, GameStatesSave.GetTimeShareFaceBook());
        log = RunTests.Logged(() =>
        {
            // Nine more clicks bring the count to ten. Each waits 0.25 s, longer than the 0.2 s
            // the next test gives a pressed button to return to full size, and clicks one frame
            // apart send only one message.
            for (int i = 0; i < 9; i++) { Scenes.Wait(0.25f); Scenes.Click("FacebookBtn"); }
        });
        Assert.Single(log.Split('\n'), line => line.Contains("SHARE_10_TIMES_ID unlocked"));
    }

    [Fact]
    public void AButtonSendsOneMessageAPressAndPulses()
    {
        RunTests.ToGameplay();
        RunTests.GameOver(1);
        Transform restart = GameObject.Find("RestartBtn").transform, leaderboard = GameObject.Find("LeaderboardBtn").transform;
        // Both start values lie outside the 1.0 to 1.2 range checked below, so the first frame's
        // reading replaces each of them.
        float smallest = 2, largest = 0;
        for (int i = 0; i < 100; i++)
        {
            // Over 100 frames the idle restart button must swing between about 1.0 and 1.2 in
            // scale, which the loop records as its smallest and largest x.
            Scenes.Step();
            smallest = System.Math.Min(smallest, restart.localScale.x);
            largest = System.Math.Max(largest, restart.localScale.x);
        }
        Assert.InRange(smallest, 0.99f, 1.01f);
        Assert.InRange(largest, 1.19f, 1.21f);

        // Two clicks one frame apart must open the leaderboard only once.
        string log = RunTests.Logged(() => { Scenes.Click("LeaderboardBtn"); Scenes.Step(); Scenes.Click("LeaderboardBtn"); });
        Assert.Single(log.Split('\n'), line => line.Contains("leaderboard YOUR_LEADERBOARD_ID opens"));
        Assert.True(SoundsController.instance.click_Sound.isPlaying);
        // Just after the press the button sits at 0.8 scale and is back to 1 within 0.2 s.
        Assert.Equal(0.8f, leaderboard.localScale.x, 3);
        Scenes.Wait(0.2f);
        Assert.Equal(1f, leaderboard.localScale.x, 3);
    }

    [Fact]
    public void TheBannerIsShownAgainWithin30SecondsAndRebuiltAfter()
    {
        RunTests.ToGameplay();
        RunTests.GameOver(1);
        AndroidAdMobController ads = AndroidAdMobController.instance;
        GoogleMobileAdBanner first = TorritiaNativeAndroidPlugin.instance.banner;
        Assert.True(first.IsOnScreen);
        // One keyword entry after the first banner is built; the rebuild below makes two.
        Assert.Single(ads.keywords);
        Scenes.Click("RestartBtn");
        Scenes.Wait(0.5f);
        // Restarting, waiting 0.5 s and touching starts play and hides the banner.
        Scenes.Touch();
        Assert.False(first.IsOnScreen);
        // A game over with no taps, well inside 30 s of the last one, shows the same banner object
        // again instead of building a new one.
        RunTests.GameOver(0);
        Assert.Same(first, TorritiaNativeAndroidPlugin.instance.banner);
        Assert.True(first.IsOnScreen);

        Scenes.Click("RestartBtn");
        // Waiting 30 s puts the next game over outside that window. It gets a new banner, and the
        // old banner's id is removed from the controller's map.
        Scenes.Wait(30);
        RunTests.GameOver(1);
        Assert.NotSame(first, TorritiaNativeAndroidPlugin.instance.banner);
        Assert.False(ads.banners.ContainsKey(first.id));
        Assert.Equal(2, ads.keywords.Count);
        Assert.NotNull(ads.birthday);
    }

    [Fact]
    public void PlayGamesOpensOnlyOnceConnectedOnAReachableNetwork()
    {
        Scenes.Start();
        // Forces a signed-out, offline start. After the 4 s that reaches the menu, the
        // leaderboard, achievements and unlock calls must all stay silent in the log.
        TorritiaNativeAndroidPlugin.connectedGooglePlay = false;
        GooglePlayConnection.state = GPConnectionState.STATE_DISCONNECTED;
        Application.internetReachability = NetworkReachability.NotReachable;
        Scenes.Wait(4);
        string log = RunTests.Logged(() => { Scenes.Click("LeaderboardBtn"); AchievementsController.ShowAchivements(); AchievementsController.UnlockFirstPlay(); });
        Assert.DoesNotContain("Play Games", log);

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Reloading the menu with a reachable network lets Play Games connect within 0.3 s. After
        // that, the same calls open the leaderboard and achievements.
        Application.LoadLevel("menu");
        log = RunTests.Logged(() => { Scenes.Wait(0.3f); Scenes.Click("LeaderboardBtn"); AchievementsController.ShowAchivements(); });
        Assert.Contains("Play Games: connected", log);
        Assert.Contains("leaderboard YOUR_LEADERBOARD_ID opens", log);
        Assert.Contains("achievements open", log);
    }

    [Fact]
    public void InterstitialsComeEveryFifthRequestOnceAndOnTheBackButtonAlways()
    {
        Scenes.Start();
        Scenes.Wait(4);
        TorritiaNativeAndroidPlugin ads = TorritiaNativeAndroidPlugin.instance;
        int shows = AndroidAdMobController.instance.interstitialShows;
        for (int i = 1; i <= 5; i++)
        {
            ads.RequestInterstitial();
            ads.ShowInterstitial();
            // Integer division makes i / 5 equal 0 for i from 1 to 4 and 1 for i = 5. So only the
            // fifth request-and-show pair adds an interstitial.
            Assert.Equal(shows + i / 5, AndroidAdMobController.instance.interstitialShows);
        }
        ads.ShowInterstitial();
        // A sixth plain show adds nothing, while the back-button path shows one regardless, for a
        // total of two over the starting count.
        ads.BackBtnShowInterstitial();
        Assert.Equal(shows + 2, AndroidAdMobController.instance.interstitialShows);
    }

    [Fact]
    public void AnAchievementAlreadyUnlockedIsNotSentAgain()
    {
        Scenes.Start();
        Scenes.Wait(4);
        string log = RunTests.Logged(() => { AchievementsController.UnlockFirstPlay(); AchievementsController.UnlockFirstPlay(); });
        // The second unlock of the same achievement writes no second line.
        Assert.Single(log.Split('\n'), line => line.Contains("unlocked"));
    }

    [Fact]
    public void SoundAndVibrateSettingsOutlastARestart()
    {
        RunTests.ToGameplay();
        RunTests.GameOver(1);
        Scenes.Click("SoundOnBtn");
        Scenes.Click("VibrateOnBtn");
        Scenes.Click("RestartBtn");
        Scenes.Wait(0.5f);
        // Turning sound off on the board must survive the restart, seen as the listener moved to a
        // y of -1000.
        Assert.Equal(-1000f, GameObject.Find("Listener").transform.localPosition.y);
        // The vibrate setting held too: the next game over logs no vibration.
        Assert.DoesNotContain("vibrate", RunTests.GameOver(1));
        Assert.Contains("SoundOffBtn", Scenes.Show());
        // Clicking the off button turns vibration back on, and the click itself vibrates.
        Assert.Contains("vibrate", RunTests.Logged(() => Scenes.Click("VibrateOffBtn")));
        Assert.True(GameManager.isVibrateState());
    }
}
