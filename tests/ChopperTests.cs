/*
 * Drives the "chopper" scene: taps left or right of centre chop from that side, and menu buttons
 * are clicked by name. Many checks read the console lines that the vibration, ads, store, browser
 * and leaderboard services print. WriteSave writes a save file in the layout the game reads. It
 * must run before a new Play on the same folder, because the scene reads the file as it loads. The
 * tests cover a round from first chop to game over, the drain timer, the daily play allowance,
 * rewarded and house ads, option toggles, restored settings, the social buttons, the leaderboard
 * and a forced reset.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ChopperTests
{
    /// <summary>
    /// The screen is 720 wide, so x 200 and x 600 fall on either side of the centre tap at 360.
    /// </summary>
    const string Left = "tap 200 300";
    const string Right = "tap 600 300";

    /// <summary>
    /// Fields are written in the order the game reads them: version, a flag, plays, year, month,
    /// day, high score, then five flags. Version 2 is read; the test that writes version 1 shows
    /// that save being passed over.
    /// </summary>
    static void WriteSave(string folder, int plays, DateTime date, int highScore = 0, int version = 2)
    {
        using (BinaryWriter writer = new BinaryWriter(File.Create(Path.Combine(folder, "WoodGuyJrSaveData.dat"))))
        {
            writer.Write(version);
            writer.Write(true);
            writer.Write(plays);
            writer.Write(date.Year);
            writer.Write(date.Month);
            writer.Write(date.Day);
            writer.Write(highScore);
            for (int i = 0; i < 5; i++)
            {
                // The five trailing flags come out as false, false, true, true, false.
                writer.Write(i == 2 || i == 3);
            }
        }
    }

    /// <summary>Starts a round; the first tap of a round only arms the touch timer.</summary>
    static Play StartRound(Play play)
    {
        // The centre tap starts the round and spends one play. The Left tap only arms the timer
        // and scores nothing.
        play.Run("tap 360 300", Left, "wait 0.3");
        return play;
    }

    [Fact]
    public void RoundChopsUntilABranchBonksThenShowsGameOverAndReturnsToStart()
    {
        Play play = new Play("chopper");
        Assert.Equal("10 Plays", Play.Text("PlaysLabel"));
        StartRound(play);
        Assert.Equal("9 Plays", Play.Text("PlaysLabel"));

        string output = play.Run(Left, "wait 0.3");
        Assert.Equal("1", Play.Text("ScoreLabel"));
        // The flung segment is a clone of a clone. An x past 20 shows it has been thrown sideways.
        Assert.True(Engine.Find("TreeSegment(Clone)(Clone)").transform.position.x > 20f, "the chopped segment flies off");
        Assert.Contains("[vibration] 100 ms", output);
        play.Run(Right, "wait 0.3");
        // A right tap moves the lumberjack to x 12; the reset test shows the left side at -12.
        Assert.Equal(12f, Engine.Find("Lumberjack").transform.localPosition.x);

        // The loop chops from the left until a branch bonks the player, with at most 40 chops.
        for (int chops = 0; chops < 40 && !Play.Shown("PlayerBonk"); chops++)
        {
            output = play.Run(Left, "wait 0.2");
        }
        Assert.True(Play.Shown("PlayerBonk") && Play.Shown("PlayerDazed"));
        // The game over screen follows 1.5 s after the bonk. The output is kept so the posted
        // score can be found.
        output += play.Run("wait 1.5");
        Assert.True(Play.Shown("GameOverLabel"));
        string score = Play.Text("FinalScoreLabel");
        Assert.Equal(score, Play.Text("HighScoreLabel"));
        Assert.Contains("[play games] score " + score, output);
        Assert.True(File.Exists(Path.Combine(play.Folder, "WoodGuyJrSaveData.dat")));

        play.Run("tap 360 300");
        Assert.True(Play.Shown("TapToStart") && !Play.Shown("GameOverLabel"));
    }

    [Fact]
    public void TimerHoldsUntilTheFirstChopThenDrainsAndTimesOut()
    {
        Play play = StartRound(new Play("chopper"));
        play.Run("wait 1");
        // A second passes with no chop and the timer stays at width 26, because it only drains
        // after the first chop.
        Assert.Equal(26, Play.Get<UISprite>("TimerInner").width);
        // The chop adds a unit; at 30 frames a second a unit drains every 8 frames.
        play.Run(Left, "wait 2");
        // 2 s at 30 frames a second is 60 frames, and 60 / 8 drains 7 whole units. With the chop's
        // one unit: 26 + 1 - 7 = 20.
        Assert.Equal(26 + 1 - 7, Play.Get<UISprite>("TimerInner").width);

        play.Run("wait 6");
        // A time-out shows the daze without the bonk, which is how it differs from a branch hit.
        Assert.True(Play.Shown("TimeOutLabel") && Play.Shown("PlayerDazed") && !Play.Shown("PlayerBonk"));
        play.Run("wait 1.5");
        Assert.True(Play.Shown("GameOverLabel"));
    }

    [Fact]
    public void PlaysCountDownAndWithNoneLeftATapOnlyPlaysTheTween()
    {
        Play play = new Play("chopper");
        WriteSave(play.Folder, 2, DateTime.Now);
        // A new Play on the same folder loads the save just written, so two plays dated today
        // become one after a start.
        play = new Play("chopper", play.Folder);
        StartRound(play);
        Assert.Equal("1 Play", Play.Text("PlaysLabel"));

        WriteSave(play.Folder, 0, DateTime.Now);
        play = new Play("chopper", play.Folder);
        // With 0 plays a tap only plays the label's tween and the start screen stays up.
        string output = play.Run("tap 360 300", "wait 0.3");
        Assert.Contains("[tween] PlaysLabel plays", output);
        Assert.True(Play.Shown("TapToStart"));
        Assert.Equal("0 Plays", Play.Text("PlaysLabel"));
        // A tap in the top fifth is ignored altogether.
        Assert.DoesNotContain("[tween]", play.Run("tap 360 1100"));

        // A save dated two days back is read as a new day, and plays refill to 10.
        WriteSave(play.Folder, 0, DateTime.Now.AddDays(-2));
        play = new Play("chopper", play.Folder);
        Assert.Equal("10 Plays", Play.Text("PlaysLabel"));
    }

    [Fact]
    public void WatchAdAddsPlaysAndAHouseAdPausesThenCompletesOnceOnClose()
    {
        Play play = new Play("chopper");
        StartRound(play);
        string output = play.Run("click WatchAdButton");
        Assert.Contains("[ads] rewardedVideo", output);
        // The rewarded ad refills the plays spent on starting back to 10.
        Assert.Equal("10 Plays", Play.Text("PlaysLabel"));

        // Three house ads: with two of them, one is shown and closed twice.
        for (int round = 0; round < 3; round++)
        {
            // After m_AdViewThreshold Unity ads in a row the manager turns to a house ad.
            for (int i = 0; i < 5 && !Play.Shown("HouseAd1Label") && !Play.Shown("HouseAd2Label"); i++)
            {
                // Up to five more clicks, until one of the two house ads shows.
                play.Run("click WatchAdButton");
            }
            string ad = Play.Shown("HouseAd1Label") ? "HouseAd1" : "HouseAd2";
            play.Run(Left, "wait 0.3");
            // While the house ad is up the game is paused; the chop is taken during that pause.
            Assert.True(WoodGuyJrMainController.chopperManager.m_PauseState);

            play.Run("wait 6");
            // After 6 s the ad's page label replaces its first label.
            Assert.True(Play.Shown(ad + "PageLabel") && !Play.Shown(ad + "Label"));
            output = play.Run("click " + ad + "Close");
            // The close must not print the "somehow triggered" line, so completion runs only once;
            // the game then unpauses.
            Assert.DoesNotContain("somehow triggered", output);
            Assert.False(WoodGuyJrMainController.chopperManager.m_PauseState);
            Assert.False(Play.Shown(ad + "PageLabel"));
        }
        // A house ad ends the Unity streak: Unity ads are picked again.
        Assert.Contains("[ads] rewardedVideo", play.Run("click WatchAdButton", "click WatchAdButton"));
    }

    [Fact]
    public void SkippedAdGrantsNothingAndAFailedOneFallsBackToAHouseAd()
    {
        Play play = StartRound(new Play("chopper"));
        // nextResult decides how the next rewarded ad ends.
        UnityEngine.Advertisements.Advertisement.nextResult = UnityEngine.Advertisements.ShowResult.Skipped;
        Assert.Contains("[ads] rewardedVideo ad for game YOUR_UNITY_ADS_GAME_ID: Skipped", play.Run("click WatchAdButton"));
        Assert.Equal("9 Plays", Play.Text("PlaysLabel"));

        UnityEngine.Advertisements.Advertisement.nextResult = UnityEngine.Advertisements.ShowResult.Failed;
        Assert.Contains("The ad failed to be shown.", play.Run("click WatchAdButton"));
        // After a failed ad, plays still end up at 10 and a house ad is shown.
        Assert.Equal("10 Plays", Play.Text("PlaysLabel"));
        Assert.True(Play.Shown("HouseAd1Label") || Play.Shown("HouseAd2Label"));
    }

    [Fact]
    public void OptionsMuteVibratePauseAndDayNight()
    {
        Play play = StartRound(new Play("chopper"));
        string output = play.Run("click MuteButton");
        Assert.Equal("UNMUTE AUDIO", Play.Text("MuteButton"));
        Assert.Contains("[audio] Music stops", output);
        // While muted, a chop prints no sound-manager line.
        Assert.DoesNotContain("[audio] SoundManager", play.Run(Left, "wait 0.3"));
        Assert.Contains("Music plays", play.Run("click MuteButton"));
        Assert.Contains("SoundManager plays beep_chop", play.Run(Left, "wait 0.3"));

        play.Run("click VibrateButton");
        Assert.Equal("Vibration Off", Play.Text("VibrateButton"));
        Assert.DoesNotContain("[vibration]", play.Run(Left, "wait 0.3"));
        // Turning vibration back on buzzes for 200 ms, twice the chop's 100 ms.
        Assert.Contains("[vibration] 200 ms", play.Run("click VibrateButton"));
        Assert.Equal("Vibration On", Play.Text("VibrateButton"));

        play.Run("click PauseButton");
        string score = Play.Text("ScoreLabel");
        int timer = Play.Get<UISprite>("TimerInner").width;
        play.Run(Left, "wait 1");
        Assert.Equal(score, Play.Text("ScoreLabel"));
        // While paused, neither the chop nor a full second changes the score or the timer width.
        Assert.Equal(timer, Play.Get<UISprite>("TimerInner").width);
        play.Run("click PauseButton");

        play.Run("click DayNightButton");
        Assert.Equal("Night Mode", Play.Text("DayNightButton"));
        Assert.True(Play.Shown("NightSkySprite") && Play.Shown("LampLight") && !Play.Shown("DaySkySprite"));
        // Night mode swaps the ground and trunk sprites to their night names, and day mode swaps
        // them back.
        Assert.Equal("ground_night", Play.Get<UISprite>("Ground").spriteName);
        Assert.Equal("trunk_night", Play.Get<UISprite>("TreeSegment(Clone)").spriteName);
        play.Run("click DayNightButton");
        Assert.Equal("Day Mode", Play.Text("DayNightButton"));
        Assert.Equal("trunk_day", Play.Get<UISprite>("TreeSegment(Clone)").spriteName);
    }

    [Fact]
    public void SavedSettingsComeBackAndWithNoSaveTheStoreDecidesThePaidVersion()
    {
        Play play = new Play("chopper");
        // With no save file, startup asks the store whether infinite_play was bought, and the
        // watch-ad button shows.
        Assert.Contains("[store] infinite_play not bought", play.Startup);
        Assert.True(Play.Shown("WatchAdButton"));

        play.Run("click MuteButton", "click VibrateButton", "click DayNightButton", "click FacebookButton");
        play = new Play("chopper", play.Folder);
        Assert.Equal("UNMUTE AUDIO", Play.Text("MuteButton"));
        Assert.Equal("Vibration Off", Play.Text("VibrateButton"));
        Assert.Equal("Night Mode", Play.Text("DayNightButton"));
        // Play resets facebookLiked to false before loading, so true here can only have come from
        // the save.
        Assert.True(WoodGuyJrMainController.facebookLiked);

        // A save of another version, or one cut short, is passed over as if there were none.
        WriteSave(play.Folder, 2, DateTime.Now, 0, 1);
        play = new Play("chopper", play.Folder);
        Assert.Contains("[store] infinite_play not bought", play.Startup);
        Assert.Equal("10 Plays", Play.Text("PlaysLabel"));
        // Two zero bytes are too short to read as a save.
        File.WriteAllBytes(Path.Combine(play.Folder, "WoodGuyJrSaveData.dat"), new byte[2]);
        play = new Play("chopper", play.Folder);
        Assert.Contains("[store] infinite_play not bought", play.Startup);
        Assert.Equal("10 Plays", Play.Text("PlaysLabel"));

        AppStore.MarkOwnedForTest("infinite_play");
        // With infinite_play owned and a fresh folder, the game runs as the paid version without
        // the watch-ad button.
        new Play("chopper");
        Assert.False(Play.Shown("WatchAdButton"));
        Assert.False(WoodGuyJrMainController.chopperManager.UnpaidVersion);
    }

    [Fact]
    public void FacebookAndTwitterOpenTheirPagesAndRaiseTheMaximumOnce()
    {
        Play play = StartRound(new Play("chopper"));
        string output = play.Run("click FacebookButton");
        Assert.Contains("[browser] opens https://www.facebook.com/", output);
        // The first Facebook click raises the play maximum from 10 to 15.
        Assert.Equal(15, WoodGuyJrMainController.chopperManager.currentPlayMaxNum);
        File.Delete(Path.Combine(play.Folder, "WoodGuyJrSaveData.dat"));
        play.Run("click FacebookButton");
        // The save was deleted before the second click. It stays absent and the maximum stays at
        // 15, so a repeat click does nothing.
        Assert.False(File.Exists(Path.Combine(play.Folder, "WoodGuyJrSaveData.dat")));
        Assert.Equal(15, WoodGuyJrMainController.chopperManager.currentPlayMaxNum);

        Assert.Contains("[browser] opens https://twitter.com/", play.Run("click TwitterButton"));
        Assert.Equal(20, WoodGuyJrMainController.chopperManager.currentPlayMaxNum);
        play.Run("click WatchAdButton");
        // Twitter adds another 5, and a rewarded ad then refills up to the new maximum of 20.
        Assert.Equal("20 Plays", Play.Text("PlaysLabel"));
    }

    [Fact]
    public void GameOverPostsTheScoreThatTheLeaderboardShows()
    {
        Play play = new Play("chopper");
        StartRound(play);
        play.Run(Left, "wait 0.3");
        // After one chop, 9 s is long enough for the timer to run out, so score 1 is posted.
        string output = play.Run("wait 9");
        Assert.Contains("[play games] score 1 to YOUR_LEADERBOARD_ID", output);
        Assert.Matches("leaderboard YOUR_LEADERBOARD_ID: local player [1-9]", play.Run("click LeaderboardButton"));
    }

    [Fact]
    public void ForceResetLaysTheRoundAndTreeOutAnew()
    {
        Play play = StartRound(new Play("chopper"));
        play.Run(Left, "wait 0.3", Left, "wait 0.3");
        play.Run("send TreeChopper ForceReset");
        Assert.Equal("0", Play.Text("ScoreLabel"));
        // The reset does not give back the play already spent, and the next start spends another.
        Assert.Equal("9 Plays", Play.Text("PlaysLabel"));
        Assert.Equal(-12f, Engine.Find("Lumberjack").transform.localPosition.x);
        Assert.Null(Engine.Find("TreeSegment(Clone)(Clone)"));
        // The remaining base segment is back at local y -24, and no flung clone is left.
        Assert.Equal(-24f, Engine.Find("TreeSegment(Clone)").transform.localPosition.y);
        play.Run("tap 360 300");
        Assert.Equal("8 Plays", Play.Text("PlaysLabel"));
    }
}
