// Jobs 17 to 19: the cleaning tools, the cleanliness bar and score, stale water and pests.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CleaningTests : Play
{
    static int Score
    {
        get { return Get<CleanlinessBar>("Cleanliness Score").Score; }
    }

    static double Bar
    {
        // Rounding to two places lets a float fill be compared with literals such as 0.9 and 0.7.
        get { return System.Math.Round(Get<Image>("Cleanliness Score/Bar").fillAmount, 2); }
    }

    static void WaitFor(System.Func<bool> condition, float seconds)
    {
        // Steps frames of game time until the condition holds or the limit passes; the final
        // assert turns a timeout into a failure.
        for (float waited = 0; waited < seconds && !condition(); waited += Engine.FrameTime)
        {
            Engine.Frame();
        }
        Assert.True(condition());
    }

    [Fact]
    public void EachToolCleansItsOwnMess()
    {
        PlayerPrefs.SetInt("Stars2", 2);
        Start("CleaningLvl");
        Do("press Skip", "press Food Bowl Btn", "click -3 0", "press Water Bowl Btn", "click 3 0", "press Food Btn", "click -3 0", "press Water Btn", "click 3 0");
        GameObject food = GameObject.Find("FoodBowl(Clone)");
        int contamination = LayerMask.NameToLayer("Contamination");
        // This waits up to 60 seconds for the filled food bowl to move to the contamination layer.
        WaitFor(() => food.layer == contamination, 60);
        Do("press Swap Btn", "press Scoop Btn", "click -3 0");
        // The scoop is the wrong tool here: the bowl stays contaminated, and no cleaning tool is
        // left selected after the click.
        Assert.Equal(contamination, food.layer);
        Assert.False(Get<Cleaning>("Toolbar").CleaningToolSelected);
        int score = Score;
        Do("press Broom Btn", "click -3 0");
        Assert.Equal(("FoodBowl", "FoodBowl", 0), (Sprite(food), food.tag, food.layer));
        // The broom restores the plain sprite, tag and layer 0, and gives back 100.
        Assert.Equal(score + 100, Score);
        // A half-empty water bowl is drained by the drain alone.
        GameObject water = GameObject.Find("WaterBowl(Clone)");
        // The bowls are kept refilled, for up to 60 seconds, until the water bowl shows half full.
        for (int i = 0; i < 60 && Sprite(water) != "HalfWaterBowl"; i++)
        {
            FillEmptyBowls();
            Do("wait 1");
        }
        Do("press Broom Btn", "click 3 0", "wait 1.1");
        // The broom leaves a half bowl as it is; only the drain empties it back to a plain
        // WaterBowl.
        Assert.Equal("HalfWaterBowl", Sprite(water));
        Do("press Drain Btn", "click 3 0", "wait 1.1");
        Assert.Equal(("WaterBowl", "WaterBowl"), (Sprite(water), water.tag));
        NoExceptions();
    }

    [Fact]
    public void CleaningNeedsAToolAndSparesPests()
    {
        PlayerPrefs.SetInt("Stars2", 2);
        Start("CleaningLvl");
        Do("press Skip", "press Food Bowl Btn", "click -3 0", "press Food Btn", "click -3 0");
        GameObject food = GameObject.Find("FoodBowl(Clone)");
        WaitFor(() => food.layer == LayerMask.NameToLayer("Contamination"), 60);
        Do("click -3 0", "press Food Btn", "click -3 0");
        // Clicking with no tool and then pouring food leaves the contaminated sprite unchanged.
        Assert.Equal("contaminatedPublicFoodBowl", Sprite(food));
        Do("wait 20");
        // Left for 20 seconds, the contaminated bowl draws pests.
        Assert.Equal(("Pests", "PestsFoodBowl"), (food.tag, Sprite(food)));
        Do("press Swap Btn", "press Broom Btn");
        Assert.Equal(0.5f, Get<Image>("Broom Btn").color.r);
        Do("click -3 0");
        // The broom leaves a pest bowl's tag and sprite as they were.
        Assert.Equal(("Pests", "PestsFoodBowl"), (food.tag, Sprite(food)));
        NoExceptions();
    }

    [Fact]
    public void MessCostsOnceAndCleaningRefills()
    {
        Start("EndlessLevel");
        Do("press Food Bowl Btn", "click -3 0", "press Water Bowl Btn", "click 3 0", "wait 8", "press Food Btn", "click -3 0", "press Water Btn", "click 3 0");
        WaitFor(() => GameObject.Find("Poop(Clone)") != null, 40);
        // The first mess brings the bar down to 0.9 and the score to −100.
        Assert.Equal((0.9, -100), (Bar, Score));
        WaitFor(() => Tagged("Cat").Length == 1, 10);
        Do("wait 3");
        // With one cat present and three more seconds passed, the bar reads 1.0 and the score 100.
        Assert.Equal((1.0, 100), (Bar, Score));
        Assert.Equal("100", Get<TextMeshProUGUI>("Cleanliness Score/Score").text);
        Do("press Swap Btn", "press Scoop Btn", "click " + At(GameObject.Find("Poop(Clone)")), "wait 0.04");
        // The shown text lags the score: after 0.04 seconds it reads 120 while Score is already
        // 200.
        Assert.Equal("120", Get<TextMeshProUGUI>("Cleanliness Score/Score").text);
        Assert.Null(GameObject.Find("Poop(Clone)"));
        Assert.Equal(200, Score);
        NoExceptions();
    }

    [Fact]
    public void StaleWaterIsDrainedOrDrawsPestsOnce()
    {
        Start("PestLvl");
        Do("press Water Bowl Btn", "click 3 0", "press Water Btn", "click 3 0", "press Water Bowl Btn", "click -3 0", "press Water Btn", "click -3 0", "wait 20");
        GameObject[] water = Tagged("filledWaterBowls").Skip(1).ToArray();
        Assert.All(water, w => Assert.Equal((LayerMask.NameToLayer("Contamination"), "stagnentWater"), (w.layer, Sprite(w))));
        // After 20 seconds both bowls are stale, with the score at −300 and the bar at 0.7.
        Assert.Equal((-300, 0.7), (Score, Bar));
        Do("press Next", "press Drain Btn", "click 3 0", "wait 1.1");
        Assert.Equal(("WaterBowl", "WaterBowl", 0), (Sprite(water[0]), water[0].tag, water[0].layer));
        // Draining one bowl gives back 100 (from −300 to −200), but the bar stays at 0.7.
        Assert.Equal((-200, 0.7), (Score, Bar));
        Do("wait 20");
        Assert.Equal(("PestsWaterBowl", "Pests"), (Sprite(water[1]), water[1].tag));
        Assert.Equal("WaterBowl", Sprite(water[0]));
        // The undrained bowl drew pests and cost 100 more, bringing the score back to −300.
        Assert.Equal(-300, Score);
        Do("press Drain Btn", "click -3 0", "wait 25");
        // Draining a pest bowl changes nothing, and 25 more seconds cost nothing further, so pests
        // are charged once.
        Assert.Equal(("PestsWaterBowl", -300), (Sprite(water[1]), Score));
        NoExceptions();
    }
}
