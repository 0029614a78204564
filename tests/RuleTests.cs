// The rules the jobs rest on: stars, wrong spots and tools, stagnation, a cat's choices, score
// and the endless difficulty.
using System.Linq;
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests : Play
{
    /// <summary>
    /// Builds a wall on the "Obstacle" layer, centred at (x, y) with a box collider of the given
    /// size, then rescans the active A* graph so the cats' paths take the new wall into account.
    /// </summary>
    static GameObject Obstacle(float x, float y, float width, float height)
    {
        GameObject wall = new GameObject("Test Wall");
        wall.layer = LayerMask.NameToLayer("Obstacle");
        wall.transform.position = new Vector3(x, y, 0);
        wall.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        AstarPath.active.Scan();
        return wall;
    }

    [Fact]
    public void StarsFollowTheBarAndUnderHalfLoses()
    {
        // The last run, with fewer stars, keeps the best saved.
        foreach ((float fill, int stars, int best) in new[] { (0.49f, 0, 0), (0.5f, 1, 1), (0.74f, 1, 1), (0.75f, 2, 2), (0.99f, 2, 2), (1f, 3, 3), (0.5f, 1, 3) })
        {
            // Each row is (bar fill, lit stars expected, best kept in Stars4), so the thresholds
            // run: under 0.5 gives 0, 0.5 up to below 0.75 gives 1, 0.75 up to below 1 gives 2,
            // and a full bar gives 3. The level restarts for each row, so only PlayerPrefs carries
            // over between rows.
            Start("PedestrianMain");
            MeetTheGoal(fill);
            Do("wait 5.1");
            Assert.Equal(best, PlayerPrefs.GetInt("Stars4"));
            // A star counts as lit when its Image's red channel is exactly 1.
            Assert.Equal(stars, GameObject.Find("Stars").GetComponentsInChildren<Image>().Count(s => s.color.r == 1));
            // One star or more shows the win screen and zero shows the lose screen, so the 0.49
            // row must show only the lose screen.
            Assert.Equal(stars > 0, GameObject.Find("Win Screen") != null);
            Assert.Equal(stars == 0, GameObject.Find("Lose Screen") != null);
        }
        NoExceptions();
    }

    [Fact]
    public void FoodAndBowlsRefuseTheWrongSpot()
    {
        Start("EndlessLevel");
        // The food bowl is tried on the spot the water bowl already holds: exactly one WaterBowl
        // remains and the refusal popup appears.
        Do("press Water Bowl Btn", "click 3 0", "press Food Btn", "click 3 0");
        Assert.Equal("WaterBowl", Tagged("WaterBowl").Single().tag);
        Assert.NotNull(GameObject.Find("InvalidPlacement Obj(Clone)"));
        // After the two pours the parent holds two invalid texts, one more than the refused food
        // bowl gave.
        Do("press Water Btn", "click 3 0", "wait 2", "press Water Btn", "click 3 0");
        Assert.Equal(2, GameObject.Find("Invalid Text Parent").GetComponentsInChildren<TMPro.TextMeshProUGUI>().Length);
        // Swapping tools while a food bowl is held drops it, so the click at -3 0 places nothing
        // and adds no new refusal text.
        Do("press Food Bowl Btn", "press Swap Btn", "click -3 0");
        Assert.Null(GameObject.Find("FoodBowl(Clone)"));
        Assert.Equal(2, GameObject.Find("Invalid Text Parent").GetComponentsInChildren<TMPro.TextMeshProUGUI>().Length);
        NoExceptions();
    }

    [Fact]
    public void StagnationWaitsWhileABowlIsReserved()
    {
        Start("PestLvl");
        Do("press Water Bowl Btn", "click 3 0", "press Water Btn", "click 3 0", "wait 15");
        GameObject water = GameObject.Find("WaterBowl(Clone)");
        // The "selected" layer marks the bowl as reserved by a cat.
        water.layer = LayerMask.NameToLayer("selected");
        Do("wait 10");
        // Layer 0 takes the reservation away again.
        water.layer = 0;
        Do("wait 15");
        // Holding the bowl reserved delays contamination: 40 s after filling, the bowl is still
        // clean, and it turns to Contamination only 5.1 s later.
        Assert.Equal(0, water.layer);
        Do("wait 5.1");
        Assert.Equal(LayerMask.NameToLayer("Contamination"), water.layer);
        NoExceptions();
    }

    [Fact]
    public void ACatSkipsReservedBowlsAndBlockedWays()
    {
        Start("EndlessLevel");
        // Two food bowls are placed at -6 0 and 2 0 and both are filled, then the wait lets the
        // single cat appear.
        Do("press Food Bowl Btn", "click -6 0", "press Food Bowl Btn", "click 2 0", "press Food Btn", "click -6 0", "press Food Btn", "click 2 0", "wait 7.5");
        // Another cat has the near bowl.
        Tagged("filledFoodBowls").Single(b => At(b) == "-6 0").layer = LayerMask.NameToLayer("selected");
        Do("wait 0.6");
        CatMovement cat = Tagged("Cat").Single().GetComponent<CatMovement>();
        // Clearing hasCatAte makes the cat look for food, and the only free filled bowl is the one
        // at 2 0.
        cat.hasCatAte = false;
        cat.ChooseDestination();
        Assert.Equal("2 0", At(cat.destination.parent.gameObject));
        // The destination is a "Left" or "Right" child of the bowl. Walling off that side at y 0
        // must move the cat to the other side of the same bowl.
        string side = cat.destination.name;
        Obstacle(cat.destination.position.x, 0, 1, 1);
        cat.ChooseDestination();
        Assert.Equal((side == "Left" ? "Right" : "Left", "2 0"), (cat.destination.name, At(cat.destination.parent.gameObject)));
        // With both sides walled off, nothing is reachable: the cat starts to starve.
        Obstacle(cat.destination.position.x, 0, 1, 1);
        cat.ChooseDestination();
        Assert.True(cat.destination == null && cat.hungerAndthirst.starveAndThirst);
        // Once the cat is fed and watered it heads for an exit. With the wall at (-9, -3),
        // CatExit2 is the one it picks.
        cat.hasCatAte = cat.hasCatDrank = true;
        Obstacle(-9, -3, 1, 1);
        cat.ChooseDestination();
        Assert.Equal("CatExit2", cat.destination.name);
        NoExceptions();
    }

    [Fact]
    public void ScoreRulesAndTheEndlessLoss()
    {
        Start("EndlessLevel");
        CleanlinessBar bar = Get<CleanlinessBar>("Cleanliness Score");
        for (int i = 0; i < 12; i++)
        {
            bar.ReduceScore();
        }
        // Twelve reductions of 100 take the score to -1200, while the bar's fill stops at 0 and
        // goes no lower.
        Assert.Equal((0f, -1200), (bar.cleanlinessImage.fillAmount, bar.Score));
        bar.AddScore();
        // AddScore gives back 200, and the fill stays at 0 because the score is still negative.
        Assert.Equal((0f, -1000), (bar.cleanlinessImage.fillAmount, bar.Score));
        Do("wait 0.1");
        Assert.NotNull(GameObject.Find("Lose Screen"));
        // Within 0.1 s the negative score shows the lose screen and freezes time.
        Assert.Equal(0, Time.timeScale);
        // A penalty of 75 is no multiple of the text's step: the text still settles on the score.
        bar.modifier = 25;
        // With modifier 25, one reduction costs 75, so the score goes from -1000 to -1075.
        bar.ReduceScore();
        Do("wait 3");
        Assert.Equal("-1075", Get<TMPro.TextMeshProUGUI>("Cleanliness Score/Score").text);
        NoExceptions();
    }

    [Fact]
    public void EndlessDifficultyShortensTheIntervalAndKeepsMessOdds()
    {
        Start("EndlessLevel");
        EndlessLevel level = Get<EndlessLevel>("EventManager");
        CatCountAndSpawner spawner = Get<CatCountAndSpawner>("EventManager");
        Do("wait 0.1");
        foreach ((float difficulty, float interval, int odds) in new[] { (50f, 5.5f, 3), (150f, 3f, 1) })
        {
            // Difficulty 50 gives a 5.5 s spawn interval and MessOdds 3 for new cats; difficulty
            // 150 gives 3 s and odds 1. The interval is compared to two decimals.
            level.Difficulty = difficulty;
            Do("wait 0.02");
            Assert.Equal(interval, spawner.interval, 2);
            spawner.SpawnCat();
            Assert.Equal(odds, GameObject.Find("Cats Parent").GetComponentsInChildren<CatMovement>().Last().MessOdds);
        }
        // The 25th cat raises the penalty modifier once, though an unfed cat brings the count back.
        spawner.CurrentCatsSpawned = 25;
        // The first spawn at a count of 25 raises the modifier. AddCat brings the count back, and
        // spawning again must not raise it a second time, so the modifier ends at 25.
        spawner.SpawnCat();
        spawner.AddCat();
        spawner.SpawnCat();
        Assert.Equal(25, Get<CleanlinessBar>("Cleanliness Score").modifier);
        NoExceptions();
    }
}
