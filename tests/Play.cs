// Test helper: starts a scene through the host and plays it with the host's own commands.
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    readonly int exceptions;

    protected Play()
    {
        Random.InitState(7);
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        exceptions = Engine.Exceptions;
    }

    protected static void Start(string scene)
    {
        Program.Start(scene);
    }

    // Runs the commands; returns what they printed.
    protected static string Do(params string[] commands)
    {
        return string.Concat(commands.Select(Program.Command));
    }

    protected static T Get<T>(string path)
    {
        return GameObject.Find(path).GetComponent<T>();
    }

    protected static GameObject[] Tagged(string tag)
    {
        return GameObject.FindGameObjectsWithTag(tag);
    }

    protected static string At(GameObject obj)
    {
        return $"{obj.transform.position.x.ToString(System.Globalization.CultureInfo.InvariantCulture)} {obj.transform.position.y.ToString(System.Globalization.CultureInfo.InvariantCulture)}";
    }

    protected static string Sprite(GameObject obj)
    {
        return obj.GetComponent<SpriteRenderer>().sprite.name;
    }

    // Fills each placed bowl that stands empty, as a player would.
    protected static void FillEmptyBowls()
    {
        foreach (GameObject bowl in Tagged("FoodBowl").Concat(Tagged("WaterBowl")).Where(b => b.layer == 0).ToList())
        {
            Do(bowl.CompareTag("FoodBowl") ? "press Food Btn" : "press Water Btn", "click " + At(bowl));
        }
    }

    // Meets the level's feed goal with the cleanliness bar at the given fill.
    protected static void MeetTheGoal(float fill)
    {
        Get<UnityEngine.UI.Image>("Cleanliness Score/Bar").fillAmount = fill;
        CatCountAndSpawner spawner = Get<CatCountAndSpawner>("EventManager");
        spawner.catsFed = spawner.numOfCatsToFeed;
        spawner.UpdateCatCount();
    }

    protected void NoExceptions()
    {
        Assert.Equal(exceptions, Engine.Exceptions);
    }
}
