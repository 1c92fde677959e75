/*
 * Covers the login and menu scenes. It checks the timed move from login to menu after the opening
 * ad, the Play button's delay into gameplay, and avatar unlock rules driven by saved counts. It
 * also checks that sound turned off in the menu stays off, and the card carousel with its select
 * buttons. Each test starts with Scenes.Start and reads scene names, the Scenes.Show dump and
 * GameStatesSave values.
 */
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
        // By 0.1 s analytics is tracking and the opening interstitial has shown. The scene is
        // still login at 3.4 s and menu by 3.6 s, with Play Games connected by 3.7 s.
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
        // Play switches to gameplay between 0.28 and 0.32 s after the click, without a second
        // interstitial.
        Scenes.Wait(0.28f);
        Assert.Equal("menu", Application.loadedLevelName);
        Scenes.Wait(0.04f);
        Assert.Equal("gameplay", Application.loadedLevelName);
        Assert.Equal(1, AndroidAdMobController.instance.interstitialShows);
    }

    static void Games(int count, int score)
    {
        // Records count finished games, each with the given score.
        for (int i = 0; i < count; i++) GameStatesSave.UpdateTimeScoreMoreThanCondistion(score);
    }

    [Fact]
    public void AvatarUnlockRulesFollowTheSavedCounts()
    {
        Scenes.Start();
        // Enumerable.Range(-1, 8) yields the indices -1 to 6. The first array entry is therefore
        // avatar -1 and the second is avatar 0.
        bool[] Unlocked() => Enumerable.Range(-1, 8).Select(PlayerAvatarController.GetStateAvatar).ToArray();
        // Every count here stays one step short of its unlock: high score 9, nine shares. Only
        // avatar 0 is open.
        GameStatesSave.UpdateHighScore(9);
        for (int i = 0; i < 9; i++) GameStatesSave.UpdateTimeShareFaceBook();
        Games(14, 201);
        Games(5, 50);
        Assert.Equal(new[] { false, true, false, false, false, false, false, false }, Unlocked());

        // A high score of 10, a tenth share and a game of 100 open avatars 1 to 3, while 4 to 6
        // stay locked.
        GameStatesSave.UpdateHighScore(10);
        GameStatesSave.UpdateTimeShareFaceBook();
        Games(1, 100);
        Assert.Equal(new[] { false, true, true, true, true, false, false, false }, Unlocked());

        // Games above 100 number 14 at 201 plus 5 at 200, that is 19. The 101 makes 20 and opens
        // avatar 4.
        Games(5, 200);
        Assert.False(PlayerAvatarController.GetStateAvatar(4));
        Games(1, 101);
        Assert.True(PlayerAvatarController.GetStateAvatar(4));
        // Games above 200 reach 24 after ten more at 201 and 25 with the next one, which opens
        // avatar 5.
        Games(10, 201);
        Assert.False(PlayerAvatarController.GetStateAvatar(5));
        Games(1, 201);
        Assert.True(PlayerAvatarController.GetStateAvatar(5));
    }

    [Fact]
    public void SoundTurnedOffInTheMenuIsOffAtTheNextStart()
    {
        Scenes.Start();
        Scenes.Wait(4);
        // Turning sound off and then reloading the menu must show only the off button and keep the
        // listener at a y of -1000.
        Scenes.Click("SoundOnBtn");
        Application.LoadLevel("menu");
        Scenes.Wait(0.1f);
        string show = Scenes.Show();
        Assert.Contains("SoundOffBtn", show);
        Assert.DoesNotContain("SoundOnBtn", show);
        Assert.Equal(-1000f, GameObject.Find("Listener").transform.localPosition.y);
    }

    [Fact]
    public void AvatarCardsSlideAndStopAtTheFirst()
    {
        Scenes.Start();
        Scenes.Wait(4);
        Transform card0 = GameObject.Find("Card0").transform, card1 = GameObject.Find("Card1").transform;
        // Left at the first card moves nothing.
        Scenes.Click("LeftBtn");
        Scenes.Wait(1);
        Assert.Equal(0f, card0.position.x);
        // Right slides card 0 from 0 to -3. It is mid-way at 0.3 s and settles by 0.8 s, with card
        // 1 at 0 and card 0 shrunk to 0.7, so cards sit 3 apart.
        Scenes.Click("RightBtn");
        Scenes.Wait(0.3f);
        Assert.InRange(card0.position.x, -2.9f, -0.1f);
        Scenes.Wait(0.5f);
        Assert.Equal(-3f, card0.position.x, 3);
        Assert.Equal(0f, card1.position.x, 3);
        Assert.Equal(0.7f, card0.localScale.x, 3);
        // Left brings card 0 back to 0 and card 1 to 3.
        Scenes.Click("LeftBtn");
        Scenes.Wait(0.8f);
        Assert.Equal(0f, card0.position.x, 3);
        Assert.Equal(3f, card1.position.x, 3);
    }

    [Fact]
    public void AnUnlockedCardIsSelectedForTheNextGameAndALockedOneShowsItsProgress()
    {
        Scenes.Start();
        // Set before the menu loads, a high score of 12 leaves card 1 selectable. Card 2 shows
        // (0/10) progress and has no select button.
        PlayerPrefs.SetInt("HighScore", 12);
        Scenes.Wait(4);
        string show = Scenes.Show();
        Assert.Contains("Condition2: \"(0/10)\"", show);
        Assert.DoesNotContain("SelectBtn2", show);
        Assert.Contains("SelectedBtn0", show);
        // Selecting card 1 saves index 1 and swaps which card shows the selected button.
        Scenes.Click("SelectBtn1");
        show = Scenes.Show();
        Assert.Equal(1, GameStatesSave.GetAvatarIndex());
        Assert.Contains("SelectedBtn1", show);
        Assert.Contains("SelectBtn0", show);
        Assert.DoesNotContain("SelectedBtn0", show);
        Scenes.Click("PlayBtn");
        Scenes.Wait(0.5f);
        // In gameplay only the selected avatar's object is active.
        Assert.Equal(new[] { false, true }, PlayerController.instance.myAvatar.avatarObjs.Take(2).Select(o => o.activeSelf));
    }
}
