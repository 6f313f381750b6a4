/*
 * Checks the menu buttons and keys that ControlManager handles, plus the Constant run values and
 * the GameCenter sign-in. It launches the game through Game, sends named commands, and asserts on
 * the loaded scene, PlayerPrefs and captured console output. Each test that uses the scene starts
 * with Game.Launch, which wipes saved preferences and clears the output.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void FirstLaunchTurnsSoundOnAndLaterLaunchesKeepTheSavedSetting()
    {
        // Launch wipes the preferences, so this is a first launch; the second launch keeps the
        // file and must keep the 0.
        Game.Launch();
        Assert.Equal(1, PlayerPrefs.GetInt(Constant.soundKey));
        PlayerPrefs.SetInt(Constant.soundKey, 0);
        Game.Launch(keepPrefs: true);
        Assert.Equal(0, PlayerPrefs.GetInt(Constant.soundKey));
    }

    [Fact]
    public void EscapeQuitsHomeIsIgnoredOnLevelAndGoesHomeElsewhere()
    {
        Game.Launch();
        // Play loads Level half a second later, so a 0.6-second wait reaches it before Escape is
        // pressed.
        Game.Do("ControlManager Play", "wait 0.6", "key Escape");
        Assert.Equal("Level", Game.Scene);
        // Escape from Subjects goes Home, and only a second Escape there requests a quit.
        Game.Do("ControlManager Subjects", "key Escape");
        Assert.Equal("Home", Game.Scene);
        Assert.False(Application.quitRequested);
        Game.Do("key Escape");
        Assert.True(Application.quitRequested);
    }

    [Theory]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void PlayClicksWhenSoundIsOnLocksTheToggleAndLoadsLevelAfterHalfASecond(int sound, bool clicks)
    {
        Game.Launch();
        PlayerPrefs.SetInt(Constant.soundKey, sound);
        // The toggle, clicked after Play, must stay off; at 0.4 seconds the half-second load has
        // not happened yet.
        Game.Do("ControlManager Play", "toggle Toggle", "wait 0.4");
        // Launch cleared Output, so only this launch's click can match.
        Assert.Equal(clicks, Game.Output.ToString().Contains("ControlManager plays click"));
        Assert.False(Game.Find("Toggle").GetComponent<Toggle>().isOn);
        Assert.Equal("Home", Game.Scene);
        Game.Do("wait 0.2");
        Assert.Equal("Level", Game.Scene);
        Assert.True(Game.Find("MusicOnPlay").activeInHierarchy);
    }

    [Theory]
    [InlineData("Classic", 1)]
    [InlineData("TimeTrial", 0)]
    public void ModeChoiceStopsTheMusicSavesTheLevelKeyAndLoadsLoading(string mode, int levelKey)
    {
        Game.Launch();
        // Starting at 5 makes both expected values an overwrite.
        PlayerPrefs.SetInt(Constant.levelKey, 5);
        Game.Do("ControlManager " + mode);
        Assert.Null(GameObject.Find("MusicOnPlay"));
        Assert.Equal(levelKey, PlayerPrefs.GetInt(Constant.levelKey));
        Assert.Equal("Loading", Game.Scene);
    }

    [Fact]
    public void LeaderBoardAndSubjectsKeepTheMusicAndMenuPlaysItResetsTheRunAndReloadsLevel()
    {
        Game.Launch();
        GameObject music = GameObject.Find("MusicOnPlay");
        Game.Do("ControlManager LeaderBoard");
        Assert.Equal("LeaderBoard", Game.Scene);
        // Unity's overloaded != also treats a destroyed object as null, so this asserts that the
        // music found at launch survives.
        Assert.True(music != null);
        Game.Do("key Escape", "ControlManager Subjects");
        Assert.Equal("Subjects", Game.Scene);
        Assert.True(GameObject.Find("MusicOnPlay") != null);
        // A nonzero count makes Menu's reset visible.
        Constant.numJump = 9;
        Game.Do("ControlManager Menu");
        Assert.Contains("MusicOnPlay plays menu music", Game.Output.ToString());
        Assert.Equal(0, Constant.numJump);
        Assert.Equal("Level", Game.Scene);
    }

    [Fact]
    public void RateOpensTheStorePageOfThePackage()
    {
        Game.Launch();
        Game.Do("ControlManager Rate");
        // The expected link uses the component's own androidPackage value.
        Assert.Contains("Application.OpenURL market://details?id=" + Game.Find("ControlManager").GetComponent<ControlManager>().androidPackage, Game.Output.ToString());
    }

    [Fact]
    public void ResetSetsBothScoresBackToZero()
    {
        Game.Launch();
        PlayerPrefs.SetInt(Constant.cls_num1, 40);
        PlayerPrefs.SetInt(Constant.time_num1, 30);
        Game.Do("ControlManager Reset");
        Assert.Equal(0, PlayerPrefs.GetInt(Constant.cls_num1));
        Assert.Equal(0, PlayerPrefs.GetInt(Constant.time_num1));
    }

    [Fact]
    public void ResetValueRestoresTheRunAndContinueKeepsTheJumpCounts()
    {
        // No launch is needed: Continue restores the spawner position, leaf index and game-over
        // flag but keeps both jump counts, which ResetValue then zeroes.
        Constant.spawnerXPos = 3;
        Constant.indexOfLeaf = 4;
        Constant.isGameOver = true;
        Constant.numJump = 7;
        Constant.numJumpOnFinish = 2;
        Constant.Continue();
        Assert.Equal((-1.45f, 1, false, 7, 2), (Constant.spawnerXPos, Constant.indexOfLeaf, Constant.isGameOver, Constant.numJump, Constant.numJumpOnFinish));
        Constant.ResetValue();
        Assert.Equal((0, 0), (Constant.numJump, Constant.numJumpOnFinish));
    }

    [Fact]
    public void SignsInAtStartAndReportsAScoreToTheLeaderboard()
    {
        Game.Launch();
        Assert.Contains("Authenticated", Game.Output.ToString());
        Game.Do("GameCenter ReportScore 120 " + Constant.leaderboardTimeTrialID);
        // Social.leaderboards holds the reported value under the leaderboard ID.
        Assert.Equal(120, Social.leaderboards[Constant.leaderboardTimeTrialID]);
        Assert.Contains("Reported score successfully", Game.Output.ToString());
    }
}
