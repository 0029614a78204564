// Jobs 1 to 5: the menus, the level buttons, pause, how-to-play pages and the tip.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void LevelSelectIsLockedByStars()
    {
        Start("MainMenu");
        Do("press Level 2");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        // With no stars saved, Level 2 stays on the menu and shows the Cannot Progress panel,
        // while Level 0 opens the tutorial.
        Assert.NotNull(GameObject.Find("Cannot Progress"));
        Do("press Close", "press Level 0");
        Assert.Equal("TutorialLvl", SceneManager.GetActiveScene().name);
        NoExceptions();
    }

    [Fact]
    public void TwoStarsUnlockTheLevelAfterThem()
    {
        Start("MainMenu");
        // Stars are set after the menu has loaded and the press still sees them, so the lock is
        // read on press: 1 star keeps Level 2 shut, and 2 open PestLvl.
        PlayerPrefs.SetInt("Stars2", 1);
        Do("press Level 2");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        PlayerPrefs.SetInt("Stars2", 2);
        Do("press Level 2");
        Assert.Equal("PestLvl", SceneManager.GetActiveScene().name);
        NoExceptions();
    }

    [Fact]
    public void EndOfLevelButtonsLoadTheRightScene()
    {
        Start("PedestrianMain");
        // Lose() is called directly to bring up the end screen without playing; Retry reloads the
        // same scene and puts timeScale back to 1.
        Get<WinOrLose>("EventManager").Lose();
        Do("press Retry");
        Assert.Equal("PedestrianMain", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
        Get<WinOrLose>("EventManager").Lose();
        Do("press Home");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Do("press Level 0");
        Get<WinOrLose>("EventManager").Win();
        // Winning the tutorial and pressing Continue loads CleaningLvl.
        Do("press Continue");
        Assert.Equal("CleaningLvl", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
        PlayerPrefs.SetInt("Stars2", 2);
        Get<WinOrLose>("EventManager").Win();
        // With Stars2 at 2, Next Level from CleaningLvl goes to PestLvl.
        Do("press Next Level");
        Assert.Equal("PestLvl", SceneManager.GetActiveScene().name);
        Get<WinOrLose>("EventManager").Lose();
        Do("press Restart");
        Assert.Equal("PestLvl", SceneManager.GetActiveScene().name);
        Get<WinOrLose>("EventManager").Lose();
        Do("press Menu", "press Quit");
        // Quit is seen only through Engine.QuitRequested, so the test run keeps going.
        Assert.True(Engine.QuitRequested);
        NoExceptions();
    }

    [Fact]
    public void PauseStopsTimeAndItsButtonsLeave()
    {
        Start("PedestrianMain");
        // Escape opens the pause panel and sets timeScale to 0; Resume reverses both.
        Do("key Escape");
        Assert.NotNull(GameObject.Find("Pause Panel"));
        Assert.Equal(0, Time.timeScale);
        Do("press Resume");
        Assert.Null(GameObject.Find("Pause Panel"));
        Assert.Equal(1, Time.timeScale);
        Do("press Pause Btn", "press Retry Level");
        Assert.Equal("PedestrianMain", SceneManager.GetActiveScene().name);
        // Each way out of pause, whether Retry Level or Main Menu, leaves timeScale at 1 in the
        // next scene.
        Assert.Equal(1, Time.timeScale);
        Do("key Escape", "press Main Menu");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
        // In the tutorial its intro panel is closed first, so that Escape reaches the pause panel
        // and Exit Game.
        Do("press Level 0", "press Close Tutorial", "key Escape", "press Exit Game");
        Assert.True(Engine.QuitRequested);
        NoExceptions();
    }

    [Fact]
    public void HowToPlayPagesTurnAndPause()
    {
        Start("MainMenu");
        Do("press How To Play", "wait 0.1");
        // After opening How To Play and waiting 0.1 seconds, time is stopped while the pages show.
        Assert.Equal(0, Time.timeScale);
        // The first page has no Back button.
        Assert.Null(GameObject.Find("Back"));
        Do("press Next", "press Next", "press Next");
        Assert.Equal("Tutorial Page 4", Get<Image>("Tutorial").sprite.name);
        // Three presses of Next reach page 4, the last one, which has no Next button.
        Assert.Null(GameObject.Find("Next"));
        Do("press Back");
        Assert.Equal("Tutorial Page 3", Get<Image>("Tutorial").sprite.name);
        Do("press Close Tutorial");
        Assert.Null(GameObject.Find("Tutorial"));
        Assert.Equal(1, Time.timeScale);
        NoExceptions();
    }

    [Fact]
    public void MenuShowsATip()
    {
        Start("MainMenu");
        Do("wait 0.1");
        // The shown tip must be one of the entries in RandomTxt's textList, and not empty.
        Assert.Contains(Get<TextMeshProUGUI>("Tip").text, Get<RandomTxt>("Tip").textList);
        Assert.NotEqual("", Get<TextMeshProUGUI>("Tip").text);
        NoExceptions();
    }
}
