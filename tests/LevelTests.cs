// Jobs 20, 21, 25 and 26: the level clock, stars and saved progress, endless waves, people.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play
{
    [Fact]
    public void TheClockRunsOutIntoALoss()
    {
        Start("PedestrianMain");
        Do("wait 100");
        // The timer counts down from 180: 80 is left after 100 seconds.
        Assert.EndsWith("text=\"80\"\n", Do("show Timer/Time"));
        Do("wait 71");
        // At 171 seconds, with 9 left, the text has turned red.
        Assert.EndsWith("text=\"9\" color=(1, 0, 0, 1)\n", Do("show Timer/Time"));
        Assert.Null(GameObject.Find("Lose Screen"));
        Do("wait 9.1");
        // Crossing 180 seconds brings up the lose screen and freezes time at scale 0.
        Assert.NotNull(GameObject.Find("Lose Screen"));
        Assert.Equal(0, Time.timeScale);
        // The goal is met just before the end, but under half the bar: still a loss.
        Start("PedestrianMain");
        Do("wait 177");
        // At 177 seconds the goal is met with the bar at 0.4; 3.1 seconds later the clock ends in
        // a loss with no win screen.
        MeetTheGoal(0.4f);
        Do("wait 3.1");
        Assert.NotNull(GameObject.Find("Lose Screen"));
        Assert.Null(GameObject.Find("Win Screen"));
        NoExceptions();
    }

    [Fact]
    public void FeedingTheGoalEarnsSavedStars()
    {
        PlayerPrefs.SetInt("Stars3", 2);
        Start("PestLvl");
        Do("press Skip", "press Trash Btn", "click 2 1");
        Do("press Food Bowl Btn", "click -3 2", "press Food Bowl Btn", "click -3 -2", "press Water Bowl Btn", "click 3 2", "press Water Bowl Btn", "click 3 -2");
        CatCountAndSpawner spawner = Get<CatCountAndSpawner>("EventManager");
        // This refills for up to 120 seconds until the spawner reports the goal fed; six more
        // seconds let the win screen show.
        for (int i = 0; i < 120 && !spawner.catsHaveBeenFed; i++)
        {
            FillEmptyBowls();
            Do("wait 1");
        }
        Do("wait 6");
        Assert.NotNull(GameObject.Find("Win Screen"));
        // Stars counted as lit (red channel 1) must equal the saved Stars3, so the 2 set at the
        // start is overwritten by the earned count.
        int stars = GameObject.Find("Stars").GetComponentsInChildren<Image>().Count(s => s.color.r == 1);
        Assert.Equal(stars, PlayerPrefs.GetInt("Stars3"));
        Assert.InRange(stars, 1, 3);
        NoExceptions();
    }

    [Fact]
    public void EndlessWavesGrowAndChangeTheScene()
    {
        Start("EndlessLevel");
        Do("press Food Bowl Btn", "click -3 2", "press Food Bowl Btn", "click -3 -2", "press Water Bowl Btn", "click 3 2", "press Water Bowl Btn", "click 3 -2");
        CatCountAndSpawner spawner = Get<CatCountAndSpawner>("EventManager");
        for (int i = 0; i < 120 && spawner.catsFed < 2; i++)
        {
            FillEmptyBowls();
            Do("wait 1");
        }
        // Once two cats are fed, the spawner holds off with an interval of 99999 while the screen
        // fades.
        Assert.Equal(99999, spawner.interval);
        Do("wait 0.1");
        Assert.True(Get<Animator>("Black Screen").GetBool("fadeout"));
        Do("wait 4");
        Assert.Null(GameObject.Find("Black Screen"));
        // After the fade, the black screen and first background are gone, the second background
        // shows, and no contamination is left.
        Assert.Null(GameObject.Find("Background 1"));
        Assert.NotNull(GameObject.Find("Background 2"));
        Assert.Empty(Physics2D.OverlapCircleAll(Vector2.zero, float.MaxValue, LayerMask.GetMask("Contamination")));
        Pathfinding.GraphNode wall = AstarPath.active.GetNearest(new Vector3(0, -3, 0), new Pathfinding.NNConstraint { constrainWalkability = false }).node;
        // The node nearest (0, −3) is found without filtering on walkability; it cannot reach even
        // itself, so it is unwalkable and a wall now stands there.
        Assert.False(Pathfinding.PathUtilities.IsPathPossible(wall, wall));
        Do("wait 1");
        // A second later the spawn interval is back below 8 seconds.
        Assert.True(spawner.interval < 8);
        NoExceptions();
    }

    [Fact]
    public void PeopleWalkAcrossAndVanish()
    {
        Start("PedestrianMain");
        GameObject walker = GameObject.Find("Walker");
        Do("wait 1");
        Assert.True(walker.transform.position.x > -10);
        Do("wait 3");
        GameObject person = Tagged("Person").Single();
        Vector3 start = person.transform.position;
        // A person enters at x = 10 or x = −10 and then moves inward.
        Assert.Equal(10, System.Math.Abs(start.x));
        Do("wait 3");
        Assert.True(System.Math.Abs(person.transform.position.x) < 10);
        Do("wait 4");
        // By about eleven seconds both the person and the walker have been destroyed.
        Assert.True(person == null && walker == null);
        NoExceptions();
    }
}
