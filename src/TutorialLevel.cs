/*
 * Scripted tutorial for the first level. It starts after 3 s when the level-1 star count saved in
 * PlayerPrefs is below 2, and otherwise shows a skip option. Prompts run in a fixed order: each
 * ProceedTo method hides one prompt, shows the next and enables only the matching toolbar button.
 * Update polls scene tags to decide when a step is done. Finishing enables every button, sets the
 * spawner interval to 5, and turns on the clock and the pause button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialLevel : MonoBehaviour
{
    [SerializeField] private CatCountAndSpawner catSpawner;
    [SerializeField] private GameObject[] tutorialPrompts; //1. Welcome 2.Feed1 3.Feed2 4.Drink1 5.Drink2 6.Congrats
    [SerializeField] private Button[] buttons;
    [SerializeField] private ToolBar toolBar;
    [SerializeField] private GameObject[] clickableSpace;
    [SerializeField] private Clock clock;

    /// <summary>
    /// running marks a Wait coroutine in progress, and waitOver marks that it has ended. Update
    /// consumes waitOver and clears both, so each step starts its delay once.
    /// </summary>
    private bool running;
    private bool waitOver;
    private Button pauseBtn;

    private int starsObtained = 0;
    private const string StarsKey = "Stars";

    [SerializeField] private GameObject skipTutorial;

    // Start is called before the first frame update
    void Start()
    {
        // The key is "Stars" followed by "1", giving "Stars1". A missing key reads as 0 stars,
        // which runs the tutorial.
        starsObtained = PlayerPrefs.GetInt(StarsKey + 1.ToString(), 0);
        if (starsObtained < 2)
        {
            StartCoroutine(StartTutorial());
        }
        else
        {
            skipTutorial.SetActive(true);
        }
        pauseBtn = GameObject.Find("Pause Btn").GetComponent<Button>();
    }

    // Update is called once per frame
    void Update()
    {
        //if prompt 2 shows up, check if player places food bowls
        if (tutorialPrompts[1].activeSelf == true)
        {
            // Requiring toolBar.clicked to be false means nothing is still held when the bowls are
            // counted.
            if (GameObject.FindGameObjectsWithTag("FoodBowl").Length != 0 && toolBar.clicked == false && waitOver == false && running == false)
            {
                running = true;
                StartCoroutine(Wait(2f));
            }
            if (waitOver == true)
            {
                waitOver = false;
                running = false;
                ProceedToFeeding2();
            }
        }

        //if prompt 3 shows up, check if player feeds cats
        if (tutorialPrompts[2].activeSelf == true)
        {

            // More than one means at least two filled bowls. Cats are called every frame while
            // this holds, but the 3 s delay starts only once.
            if (GameObject.FindGameObjectsWithTag("filledFoodBowls").Length > 1 && toolBar.clicked == false)
            {
                toolBar.GetCatsToCome();
                if (waitOver == false && running == false)
                {
                    running = true;
                    StartCoroutine(Wait(3f));
                }
            }

            if (waitOver == true)
            {
                waitOver = false;
                running = false;
                ProceedToDrinking();
            }
        }

        //if prompt 4 shows up, check if player places water bowls
        if (tutorialPrompts[3].activeSelf == true)
        {

            if (GameObject.FindGameObjectsWithTag("WaterBowl").Length != 0 && toolBar.clicked == false && waitOver == false && running == false)
            {
                running = true;
                StartCoroutine(Wait(2f));
            }

            if (waitOver == true)
            {
                waitOver = false;
                running = false;
                ProceedToDrinking2();
            }
        }

        //if prompt 5 shows up, check if player gives cat water
        if (tutorialPrompts[4].activeSelf == true)
        {
            // EndTutorial hides this prompt in the part that runs immediately on StartCoroutine,
            // so this branch fires only once.
            if (GameObject.FindGameObjectsWithTag("filledWaterBowls").Length > 1 && toolBar.clicked == false)
            {
                toolBar.GetCatsToCome();
                StartCoroutine(EndTutorial());
            }
        }

    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so a timeScale of 0 holds the step.
    /// </summary>
    private IEnumerator Wait(float time)
    {
        yield return new WaitForSeconds(time);
        waitOver = true;
    }

    public IEnumerator StartTutorial()
    {
        yield return new WaitForSeconds(3);
        catSpawner.SpawnCat();
        tutorialPrompts[0].SetActive(true);
    }

    /// <summary>
    /// Opens the first step: clickable area 0 appears and only button 0 is enabled.
    /// </summary>
    public void ProceedToFeeding()
    {
        clickableSpace[0].SetActive(true);
        tutorialPrompts[0].SetActive(false);
        buttons[0].interactable = true;
        tutorialPrompts[1].SetActive(true);
    }

    public void ProceedToFeeding2()
    {
        tutorialPrompts[1].SetActive(false);
        buttons[0].interactable = false;
        tutorialPrompts[2].SetActive(true);
        buttons[1].interactable = true;
    }

    /// <summary>
    /// Also swaps the clickable areas from 0 to 1 for the water steps.
    /// </summary>
    public void ProceedToDrinking()
    {
        tutorialPrompts[2].SetActive(false);
        buttons[1].interactable = false;
        tutorialPrompts[3].SetActive(true);
        buttons[2].interactable = true;
        clickableSpace[0].SetActive(false);
        clickableSpace[1].SetActive(true);
    }

    public void ProceedToDrinking2()
    {
        tutorialPrompts[3].SetActive(false);
        buttons[2].interactable = false;
        tutorialPrompts[4].SetActive(true);
        buttons[3].interactable = true;

    }

    /// <summary>
    /// Shows the final prompt for 2 s, then hands control to normal play.
    /// </summary>
    public IEnumerator EndTutorial()
    {
        clickableSpace[1].SetActive(false);
        tutorialPrompts[4].SetActive(false);
        buttons[3].interactable = false;
        tutorialPrompts[5].SetActive(true);
        yield return new WaitForSeconds(2);
        tutorialPrompts[5].SetActive(false);
        for (int x = 0; x < buttons.Length; x++)
        {
            buttons[x].interactable = true;
        }
        catSpawner.interval = 5;
        clock.enabled = true;
        pauseBtn.interactable = true;

    }

    /// <summary>
    /// 0 ends the tutorial at once and 1 runs it from the start; other values do nothing.
    /// </summary>
    public void SkipTutorial(int check)
    {
        switch (check)
        {
            case 0:
                StartCoroutine(EndTutorial());
                break;
            case 1:
                StartCoroutine(StartTutorial());
                break;
        }

    }
}
