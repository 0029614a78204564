/*
 * Spawns cat prefabs on a timer at random spawn points until the spawned count reaches its target,
 * parents each cat under one object and plays a random spawn sound. It also shows fed cats against
 * the feeding goal and raises the win flag once that goal is met. When an endless level is
 * assigned, AddCat gives back a spawn slot instead of raising the target, and each spawn sets the
 * new cat's mess odds from the level's difficulty.
 */
using System.Xml.Schema;
using TMPro;
using UnityEngine;

public class CatCountAndSpawner : MonoBehaviour
{
    public TextMeshProUGUI numOfCatsFed;
    public float interval;
    private float timer;

    [SerializeField] private AudioSource source;
    [SerializeField] private AudioClip[] spawnSounds;
    public GameObject parentObject;

    [Header("Cat spawn details")]
    public Transform[] spawnLocations;
    public float CurrentCatsSpawned;
    public int numOfCatsToFeed;
    public int numOfCatsToSpawn;
    public GameObject catToSpawn;
    public GameObject catToSpawn100;

    [Header("Win condition trigger")]
    public bool catsHaveBeenFed;
    public int catsFed;

    [Header("Misc")]
    [SerializeField] private EndlessLevel endless;
    public GameObject score;

    void Start()
    {
        UpdateCatCount();
        // The spawn target starts equal to the feeding goal; outside endless mode AddCat raises it
        // by one for each cat that leaves unsatisfied.
        numOfCatsToSpawn = numOfCatsToFeed;
    }
    void Update()
    {
        timer += Time.deltaTime;
        // The timer keeps growing once the cap is reached, so a cat spawns on the very next frame
        // after AddCat makes room.
        if (timer >= interval && CurrentCatsSpawned < numOfCatsToSpawn)
        {
            timer = 0f;
            SpawnCat();
        }
    }
    public void SpawnCat()
    {
        // Spawn cat prefab at the specified spawn location
        int randomNumber = UnityEngine.Random.Range(0, spawnLocations.Length);
        Transform location = spawnLocations[randomNumber];
        GameObject cat = Instantiate(catToSpawn, location.position, Quaternion.identity);

        CatMovement catComponent = cat.GetComponent<CatMovement>();

        if (endless != null)
        {
            // AddCat lowers the count again, so each step raises the modifier to its level once.
            if (CurrentCatsSpawned == 25)
            {
                score.GetComponent<CleanlinessBar>().modifier = Mathf.Max(score.GetComponent<CleanlinessBar>().modifier, 25);
            }
            if (CurrentCatsSpawned == 50)
            {
                score.GetComponent<CleanlinessBar>().modifier = Mathf.Max(score.GetComponent<CleanlinessBar>().modifier, 50);
            }
            if (CurrentCatsSpawned == 100)
            {
                catToSpawn = catToSpawn100;
            }
            // Mess odds fall from 5 at zero difficulty to 1 at full difficulty; a fraction of 0.5
            // gives 5 - 2 = 3. CatMovement.Eat messes a bowl with chance 1 in MessOdds, so at the
            // floor of 1 every meal messes.
            float difficultyFraction = endless.Difficulty / endless.maxDifficulty;
            int MessOdds = Mathf.RoundToInt(5f - (difficultyFraction * 4f));
            catComponent.MessOdds = Mathf.Max(MessOdds, 1);
        }

        cat.transform.parent = parentObject.transform;
        CurrentCatsSpawned += 1;
        PlayRandomSpawnSound();
    }

    public void UpdateCatCount()
    {
        // Update cats fed counter UI
        numOfCatsFed.text = $"{catsFed}/{numOfCatsToFeed}";

        if (catsFed >= numOfCatsToFeed)
        {
            Debug.Log("u win");
            catsHaveBeenFed = true;
        }
    }

    public void PlayRandomSpawnSound()
    {
        if (spawnSounds.Length > 0)
        {
            // Generate a random index within the array
            int randomNumber = UnityEngine.Random.Range(0, spawnSounds.Length);

            // Play the AudioClip at the generated index
            source.PlayOneShot(spawnSounds[randomNumber]);
        }
        else
        {
            Debug.LogWarning("No spawn sounds assigned.");
        }
    }

    public void AddCat()
    {
        if (endless != null)
        {
            CurrentCatsSpawned -= 1;
            return;

        }
        numOfCatsToSpawn += 1;
    }
}
