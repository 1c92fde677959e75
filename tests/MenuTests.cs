using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
    [Fact]
    public void LoginReachesTheMenuAfterTheAdThenPlayOpensGameplay()
    {
        Scenes.Start();
        Scenes.Wait(0.1f);
        Assert.True(AndroidGoogleAnalytics.instance.isTracking);
        Assert.Equal(1, AndroidAdMobController.instance.interstitialShows);
        Scenes.Wait(3.3f);
        Assert.Equal("login", Application.loadedLevelName);
        Scenes.Wait(0.2f);
        Assert.Equal("menu", Application.loadedLevelName);
        Scenes.Wait(0.1f);
        Assert.True(TorritiaNativeAndroidPlugin.connectedGooglePlay);

        Scenes.Click("PlayBtn");
        Scenes.Wait(0.28f);
        Assert.Equal("menu", Application.loadedLevelName);
        Scenes.Wait(0.04f);
        Assert.Equal("gameplay", Application.loadedLevelName);
        Assert.Equal(1, AndroidAdMobController.instance.interstitialShows);
    }

    static void Games(int count, int score)
    {
        for (int i = 0; i < count; i++) GameStatesSave.UpdateTimeScoreMoreThanCondistion(score);
    }

    [Fact]
    public void AvatarUnlockRulesFollowTheSavedCounts()
    {
        Scenes.Start();
        bool[] Unlocked() => Enumerable.Range(-1, 8).Select(PlayerAvatarController.GetStateAvatar).ToArray();
        GameStatesSave.UpdateHighScore(9);
        for (int i = 0; i < 9; i++) GameStatesSave.UpdateTimeShareFaceBook();
        Games(14, 201);
        Games(5, 50);
        Assert.Equal(new[] { false, true, false, false, false, false, false, false }, Unlocked());

        GameStatesSave.UpdateHighScore(10);
        GameStatesSave.UpdateTimeShareFaceBook();
        Games(1, 100);
        Assert.Equal(new[] { false, true, true, true, true, false, false, false }, Unlocked());

        Games(5, 200);
        Assert.False(PlayerAvatarController.GetStateAvatar(4));
        Games(1, 101);
        Assert.True(PlayerAvatarController.GetStateAvatar(4));
        Games(10, 201);
        Assert.False(PlayerAvatarController.GetStateAvatar(5));
        Games(1, 201);
        Assert.True(PlayerAvatarController.GetStateAvatar(5));
    }
}
