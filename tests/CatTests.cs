// Jobs 6 and 13 to 16: cats arriving, visiting, leaving unfed, going berserk and soiling.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CatTests : Play
{
    [Fact]
    public void CatsArriveEachIntervalUpToTheGoal()
    {
        Start("PedestrianMain");
        // The first arrival is bracketed: no cat after 4.9 seconds, one after 5.1, so it lands
        // about five seconds in.
        Do("wait 4.9");
        Assert.Empty(Tagged("Cat"));
        Do("wait 0.2");
        Assert.Single(Tagged("Cat"));
        Do("wait 15");
        // Exactly three cats at about 20 seconds matches the 3 in the counter, which checks that
        // arrivals stop at the goal.
        Assert.Equal(3, GameObject.Find("Cats Parent").GetComponentsInChildren<CatMovement>().Length);
        Assert.Equal("0/3", Get<TextMeshProUGUI>("Cats Fed").text);
        NoExceptions();
    }

    // Fills a food and a water bowl as the first cat comes, then watches it until it leaves.
    static (bool hungry, bool thirsty, bool ate, bool drank) FeedTheFirstCat()
    {
        Start("EndlessLevel");
        Do("press Food Bowl Btn", "click -3 0", "press Water Bowl Btn", "click 3 0", "wait 8", "press Food Btn", "click -3 0", "press Water Btn", "click 3 0");
        GameObject cat = Tagged("Cat").Single();
        CatMovement movement = cat.GetComponent<CatMovement>();
        // Needs are read once, before the cat can eat or drink, so they can later be matched
        // against what it was seen doing.
        bool hungry = !movement.hasCatAte, thirsty = !movement.hasCatDrank, ate = false, drank = false;
        // Up to 60 half-second steps (30 seconds) end as soon as the cat is gone. The cat &&
        // guards skip the Animator once the cat is destroyed, since a destroyed object compares
        // equal to null.
        for (int i = 0; i < 60 && cat; i++)
        {
            Do("wait 0.5");
            ate |= cat && cat.GetComponent<Animator>().GetBool("Eating");
            drank |= cat && cat.GetComponent<Animator>().GetBool("Drinking");
        }
        Assert.True(cat == null);
        return (hungry, thirsty, ate, drank);
    }

    [Fact]
    public void AFedCatLeavesCountedAndScored()
    {
        (bool hungry, bool thirsty, bool ate, bool drank) = FeedTheFirstCat();
        // A cat that needed food must have been seen eating, and one that did not need it must not
        // have been; the same holds for water.
        Assert.Equal((hungry, thirsty), (ate, drank));
        Assert.Equal("1/100000", Get<TextMeshProUGUI>("Cats Fed").text);
        int messes = Physics2D.OverlapCircleAll(Vector2.zero, float.MaxValue, LayerMask.GetMask("Contamination")).Length;
        // The expected score is 200 less 100 for each contamination collider anywhere; one mess
        // left gives 100.
        Assert.Equal(200 - 100 * messes, Get<CleanlinessBar>("Cleanliness Score").Score);
        // A bowl the cat used no longer shows its filled sprite, and one it did not need still
        // does, so the filled check equals the negated need.
        Assert.NotEqual(hungry, GameObject.Find("FoodBowl(Clone)").GetComponent<SpriteRenderer>().sprite.name == "filledFoodBowl");
        Assert.NotEqual(thirsty, GameObject.Find("WaterBowl(Clone)").GetComponent<SpriteRenderer>().sprite.name == "filledWaterBowl");
        NoExceptions();
    }

    [Fact]
    public void AFedCatPoopsOnItsWayOut()
    {
        FeedTheFirstCat();
        GameObject poop = GameObject.Find("Poop(Clone)");
        Assert.Equal(LayerMask.NameToLayer("Contamination"), poop.layer);
        Assert.InRange(poop.transform.position.x, -9, 3);
        // This is 100 = 200 − 100 × 1 by the same rule as the test above, with this single mess.
        Assert.Equal(100, Get<CleanlinessBar>("Cleanliness Score").Score);
        NoExceptions();
    }

    [Fact]
    public void AnUnfedCatLeavesAndIsOwed()
    {
        PlayerPrefs.SetInt("Stars3", 2);
        Start("PestLvl");
        Do("press Skip", "press Trash Btn", "click 2 1", "wait 5.1");
        GameObject cat = Tagged("Cat").Single();
        int score = Get<CleanlinessBar>("Cleanliness Score").Score;
        Image hunger = cat.GetComponent<HungerAndThirst>().hungerImage;
        float fill = hunger.fillAmount;
        Do("wait 1");
        // The hunger fill must drop within the second; a first reading of exactly 1 is let
        // through.
        Assert.True(hunger.fillAmount < fill || fill == 1);
        for (int i = 0; i < 60 && cat; i++)
        {
            Do("wait 1");
        }
        // Each unfed cat that left cost 100 and is owed: the goal is 2.
        int left = Get<CatCountAndSpawner>("EventManager").numOfCatsToSpawn - 2;
        Assert.True(cat == null && left > 0);
        // For example, a goal grown from 2 to 3 means one cat left unfed, so the score must sit
        // 100 below the earlier reading.
        Assert.Equal(score - 100 * left, Get<CleanlinessBar>("Cleanliness Score").Score);
        NoExceptions();
    }

    [Fact]
    public void ABerserkCatChasesOnePersonAfterAnother()
    {
        Start("PedestrianMain");
        Do("wait 5.1");
        BeserkCat cat = Tagged("Cat").Single().GetComponent<BeserkCat>();
        // This waits up to 60 seconds for the first cat to turn berserk.
        for (int i = 0; i < 60 && !cat.isBeserk; i++)
        {
            Do("wait 1");
        }
        Assert.True(cat.GetComponent<Animator>().GetBool("Berserk"));
        Assert.Equal("beserkCat", cat.GetComponent<SpriteRenderer>().sprite.name);
        Transform first = cat.GetComponent<CatMovement>().destination;
        Assert.Equal("Person", first.gameObject.tag);
        Vector3 from = cat.transform.position;
        Do("wait 0.5");
        // Within half a second the cat must close at least 0.5 units on its target person.
        Assert.True(Vector3.Distance(cat.transform.position, first.position) < Vector3.Distance(from, first.position) - 0.5f);
        Do("wait 6.5");
        Transform next = cat.GetComponent<CatMovement>().destination;
        // Seven seconds on, the first person has been destroyed, so it compares equal to null, and
        // the cat has taken another Person as its destination.
        Assert.True(first == null);
        Assert.True(next != null && next.CompareTag("Person"));
        NoExceptions();
    }
}
