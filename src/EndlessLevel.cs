using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Endless loop: each wave of numberOfCatsSpawned cats, once all are fed, fades to the next
/// background and adds 10 to the cat target.
/// </summary>
public class EndlessLevel : UiBaseScript
{
    //Ref
    public CleanlinessBar cleaninessBar;
    public WinOrLose gameEnd;
    public CatCountAndSpawner catCountAndSpawner;
    

    //Floats
    public float Difficulty;

    [SerializeField]
    private int numberOfCatsSpawned;


    [SerializeField]
    public float maxDifficulty = 100f;

    [SerializeField]
    private float difficultyIncreaseRate = 0.1f;

    private float initialInterval;
    [SerializeField]
    private float minInterval = 3f;

    [SerializeField]
    private GameObject blackScreen;
    [SerializeField]
    private int CurrentBackground;
    [SerializeField]
    private GameObject[] backgrounds;


    public string contaminationLayerName = "Contamination";

    private float intervalStore;

    [SerializeField]
    private AstarPath astarPath;

    private bool transition = false;

    // Start is called before the first frame update
    protected override void Start()
    {
        base.Start();

        Difficulty = 0;
        initialInterval = catCountAndSpawner.interval;
    }

    // Update is called once per frame
    void Update()
    {
        // A score of -1000 or lower loses; this is checked every frame.
        if (cleaninessBar.Score <= -1000)
        {
            gameEnd.Lose();
        }


        //consistent difficulty
        //code for one cat spawned minimum
        if(catCountAndSpawner.CurrentCatsSpawned >= numberOfCatsSpawned)
        {
            intervalStore = catCountAndSpawner.interval;
            // A huge interval stops spawning once the wave target is met. intervalStore is read
            // every frame, so after the first frame it holds 99999.
            catCountAndSpawner.interval = 99999; //replace live instances
            
            //Set to fade out the area with a black screen;

            if(catCountAndSpawner.catsFed >= numberOfCatsSpawned && transition == false)
            {
                transition = true;               
                StartCoroutine(ChangeBackground());
            }
        }

        //start difficulty over time
        if(catCountAndSpawner.CurrentCatsSpawned < numberOfCatsSpawned)
        {
            IncreaseDifficultyOverTime();
        }
                
        
    }


    //coroutine for background change
    IEnumerator ChangeBackground()
    {
        blackScreen.SetActive(true);
        blackScreen.GetComponent<Animator>().SetTrigger("fadeout");
        yield return new WaitForSeconds(1);
        // Contaminated objects are cleared while the screen is black.
        DeleteContaminatedObjects();
        yield return new WaitForSeconds(1);

        backgrounds[CurrentBackground].SetActive(false); //disable current background
        CurrentBackground++;
        // Backgrounds wrap back to the first one.
        if (CurrentBackground >= backgrounds.Length)
        {
            CurrentBackground = 0;
        }

        backgrounds[CurrentBackground].SetActive(true);        
        blackScreen.GetComponent<Animator>().SetTrigger("fadein");


        yield return new WaitForSeconds(2);
        catCountAndSpawner.interval = intervalStore;
        blackScreen.SetActive(false);
        numberOfCatsSpawned += 10; //increase the amount of cats the spawnerWill send
        // The pathfinding graph is rescanned to fit the new background's layout.
        astarPath.Scan(); //scaan it

        transition = false;
    }

    void IncreaseDifficultyOverTime()
    {
        if (Difficulty < maxDifficulty)
        {
            Difficulty += difficultyIncreaseRate * Time.deltaTime;
        }

        //Decrease the interval in relation to the difficutly increment

        //Since catcountAndSpawnser handles the spawning speed
        //just set the interval to fullout

        float newInterval = initialInterval - ((Difficulty / maxDifficulty) * (initialInterval - minInterval));
        catCountAndSpawner.interval = Mathf.Max(newInterval, minInterval);

    }

    //Delete objects
    void DeleteContaminatedObjects()
    {
        // Get the contamination layer by name
        int contaminationLayer = LayerMask.NameToLayer(contaminationLayerName);

        // Get the layer mask for the contamination layer
        int layerMask = 1 << contaminationLayer;

        // Find all objects within the specified range and layer
        Collider2D[] objectsInRange = Physics2D.OverlapCircleAll(transform.position, float.MaxValue, layerMask);

        // Delete objects on the contamination layer
        foreach (Collider2D obj in objectsInRange)
        {
            Destroy(obj.gameObject);
        }
    }

}
