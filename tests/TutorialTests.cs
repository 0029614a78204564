// Jobs 22 to 24: the three levels' tutorials, played by their prompts or skipped.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : Play
{
    // The one prompt showing.
    static string Prompt()
    {
        // By default GetComponentsInChildren returns only active texts. Joining them with commas
        // makes two showing prompts fail any single-name check, and no prompt yields an empty
        // string.
        return string.Join(",", GameObject.Find("Prompts").GetComponentsInChildren<TMPro.TextMeshProUGUI>().Select(t => t.text));
    }

    static bool Interactable(string button)
    {
        return Get<Button>(button).interactable;
    }

    [Fact]
    public void FirstLevelTutorialLeadsToPlay()
    {
        Start("TutorialLvl");
        // The level opens paused and stays so until Close Tutorial is pressed.
        Assert.Equal(0, Time.timeScale);
        Do("press Close Tutorial", "wait 3.1");
        Assert.Equal("Welcome", Prompt());
        // The tutorial brings exactly one cat.
        Assert.Single(Tagged("Cat"));
        Do("press Start Feeding", "press Food Bowl Btn", "click -2 0", "wait 2.1");
        Assert.Equal("Fill Bowl", Prompt());
        Do("press Food Btn", "click -2 0", "wait 3.1");
        Assert.Equal("Place Water Bowl", Prompt());
        Do("press Water Bowl Btn", "click 2 0", "wait 2.1");
        Assert.Equal("Fill Water", Prompt());
        Do("press Water Btn", "click 2 0");
        Assert.Equal("Congrats", Prompt());
        Do("wait 2.1");
        // After Congrats and 2.1 s no prompt remains, all five buttons are usable, the spawn
        // interval is 5 and the timer runs.
        Assert.Equal("", Prompt());
        Assert.True(new[] { "Food Bowl Btn", "Food Btn", "Water Bowl Btn", "Water Btn", "Pause Btn" }.All(Interactable));
        Assert.Equal(5, Get<CatCountAndSpawner>("EventManager").interval);
        Assert.True(Get<Clock>("Timer").enabled);
        NoExceptions();
    }

    [Fact]
    public void TwoStarsOfferASkip()
    {
        // Two stars saved for level 1 make the skip offer appear, and no cat arrives while it is
        // shown.
        PlayerPrefs.SetInt("Stars1", 2);
        Start("TutorialLvl");
        Do("press Close Tutorial", "wait 3.1");
        Assert.Empty(Tagged("Cat"));
        Do("press Skip", "wait 2.1");
        // Skipping removes the offer, unlocks the buttons and starts the timer.
        Assert.Null(GameObject.Find("Skip Tutorial"));
        Assert.True(Interactable("Food Btn") && Interactable("Pause Btn"));
        Assert.True(Get<Clock>("Timer").enabled);
        NoExceptions();
    }

    [Fact]
    public void CleaningLevelTutorialLeadsToTheTimedGame()
    {
        Start("CleaningLvl");
        Do("wait 3.1", "press Next", "press Food Bowl Btn", "click -2 0");
        Assert.Equal("Fill Food", Prompt());
        Do("press Food Btn", "click -2 0", "wait 3.1");
        Assert.Equal("Swap Tools", Prompt());
        Do("press Swap Btn");
        Assert.Equal("Clean Poop", Prompt());
        // The scoop is clicked at the poop's own position, read with At, so where the poop spawned
        // does not matter.
        Do("press Scoop Btn", "click " + At(GameObject.Find("Poop(Clone)")), "wait 3.1");
        Assert.Equal("Clean Bowl", Prompt());
        Do("wait 5", "press Broom Btn", "click -2 0", "wait 0.1");
        Assert.Equal("Swap Back", Prompt());
        Do("press Swap Back Btn", "wait 3.1");
        Assert.Equal("Place Water Bowl", Prompt());
        Do("press Water Bowl Btn", "click 2 0");
        Assert.Equal("Fill Water", Prompt());
        Do("press Water Btn", "click 2 0", "wait 4.1");
        Assert.Equal("Swap Again", Prompt());
        // After the 20 s wait, Swap leads to the drain step.
        Do("wait 20", "press Swap Btn");
        Assert.Equal("Drain Water", Prompt());
        Do("press Drain Btn", "click 2 0", "wait 3.1");
        Assert.Equal("Done", Prompt());
        Do("press Start");
        Assert.Equal("", Prompt());
        Assert.True(Get<Clock>("Timer").enabled && Interactable("Trash Btn"));
        // The cleaning level ends its tutorial with the same 5 s spawn interval as the first
        // level.
        Assert.Equal(5, Get<CatCountAndSpawner>("EventManager").interval);
        NoExceptions();
    }

    [Fact]
    public void PestLevelTutorialEndsWithPestsTrashed()
    {
        Start("PestLvl");
        Do("wait 5.1");
        Assert.Equal("Welcome", Prompt());
        // The drain tool stays locked throughout the pest tutorial.
        Assert.False(Interactable("Drain Btn"));
        Do("press Next", "press Swap Btn");
        Assert.Equal("Trash Pests", Prompt());
        Do("press Trash Btn", "click 2 1", "wait 0.1");
        Assert.Equal("Done", Prompt());
        // The spawner stays disabled while Done shows. Play enables it, and one cat arrives within
        // 5.1 s.
        Assert.False(Get<CatCountAndSpawner>("EventManager").enabled);
        Do("press Play", "wait 5.1");
        Assert.Single(Tagged("Cat"));
        Assert.True(Get<Clock>("Timer").enabled);
        NoExceptions();
    }
}
