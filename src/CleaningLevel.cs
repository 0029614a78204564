using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Tutorial state machine. Exactly one prompt in promptList is active at a time, and each step's
/// check in Update looks only at its own prompt.
/// </summary>
public class CleaningLevel : MonoBehaviour
{
    //References
    [SerializeField]
    private List<GameObject> promptList = new List<GameObject>();
    [SerializeField]
    private List<Button> buttonList = new List<Button>();
    [SerializeField]
    private List<GameObject> clickList = new List<GameObject>();
    [SerializeField]
    private CatCountAndSpawner catSpawner;
    [SerializeField]
    private ToolBar toolBar;

    [SerializeField]
    private CatMovement catMovement;

    [SerializeField]
    private GameObject poop;
    [SerializeField]
    private GameObject cat;
    [SerializeField]
    private GameObject screen;
    [SerializeField]
    private GameObject poopHold;

    [SerializeField]
    private GameObject timer;

    [SerializeField]
    private ExtraCleaningTools extraCleaningTools;


    [SerializeField]
    private GameObject[] contamination;

    //Bool to double check when the game should transition to the next step
    [SerializeField]
    private bool waitOver, running;

    private int starsObtained;
    private const string StarsKey = "Stars";

    [SerializeField]
    private GameObject skipTutorial;
    // Start is called before the first frame update
    void Start()
    {
        // Reads "Stars2" from PlayerPrefs. Two or more stars offers a skip instead of starting the
        // tutorial.
        starsObtained = PlayerPrefs.GetInt(StarsKey + 2.ToString(), 0);

        if (starsObtained < 2)
        {
            StartCoroutine(StartTutorial());
        }
        else
        {
            skipTutorial.SetActive(true);
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        //Step 1 = Bowl Placement for food
        //if Bowl prompt is set to active, and the prefab bowl appears, swap to step 2
        if (promptList[1].activeSelf == true && GameObject.FindGameObjectsWithTag("FoodBowl").Length != 0 && toolBar.clicked == false)
        {
            placeFood();
        }

        //Step 2 = Food Placement
        //if placement prompt is set to true, then when placed down, swap to next step
        if (promptList[2].activeSelf == true)
        {
            // Needs more than one filled food bowl, so at least two.
            if (GameObject.FindGameObjectsWithTag("filledFoodBowls").Length > 1 && toolBar.clicked == false)
            {
                toolBar.GetCatsToCome();

                // running stops a second Wait coroutine from starting while the first is still
                // pending; waitOver is set when it ends.
                if(waitOver == false && running == false)
                {
                    StartCoroutine(Wait(3));
                    running = true;
                }

            }

            if(waitOver == true)
            {
                waitOver = false;
                running = false;
                swapToClean();
            }
            
        }

        //Step 3 = Born in Poop
        
        if (promptList[3].activeSelf == true && extraCleaningTools.Swapped == true)
        {
            
            //Comes from cat script when cat button is pressed; 

            cat = GameObject.FindGameObjectWithTag("Cat");
            Vector3 poopPos = new Vector3(cat.transform.position.x, cat.transform.position.y, 0);
            
            poopHold = Instantiate(poop, poopPos, Quaternion.identity);

            cleanPoop();
        }
        
        //Step 4 = Clean Poop
        
        if (promptList[4].activeSelf == true)
        {
            // poopHold becomes null once the poop object is destroyed by cleaning.
            if(poopHold == null && waitOver == false && running == false)
            {
                running = true;
                StartCoroutine(Wait(3));
            }

            if (waitOver == true)
            {
                waitOver = false;
                running = false;
                cleanMess();
            }
        }
        
        //Step 5 = Clean Empty
        if(promptList[5].activeSelf == true) //Cause to move on: Detect if poop is gone first and then empty food bowl is needed to proceed
        {
            
            //the poop is removed when the empty cat box is clicked on

            //if poop is not there, and no food bowls are contaminated(removed) proceed to next stage

            if (waitOver == false && running == false)
            {
                running = true;
                StartCoroutine(Wait(3));
            }

            if (waitOver == true)
            {
                running = false;
                // Only the first FoodBowl found is checked; this throws if there is none.
                contamination = GameObject.FindGameObjectsWithTag("FoodBowl");
                
                // waitOver stays true until the bowl is clean, so the check repeats every frame.
                if (contamination[0].gameObject.layer != LayerMask.NameToLayer("Contamination"))
                {
                    waitOver = false;
                    swapToBowls();
                }
            }
        }

        

        //Step 6 = Swap to water bowl placement
        if (promptList[6].activeSelf == true) 
        {
            
            if(extraCleaningTools.Swapped == false && waitOver == false && running == false)
            {
                running = true;
                StartCoroutine(Wait(3));
            }

            if(waitOver == true)
            {
                waitOver = false;
                running = false;
                placeWaterBowl();

            }
             

        }
               

        //Step 7 = Water Placement
        if (promptList[7].activeSelf == true)
        {
            GameObject[] waterBowls = GameObject.FindGameObjectsWithTag("WaterBowl");

            // Stored for Step 10, which checks contamination[0] for the stagnant bowl.
            contamination = GameObject.FindGameObjectsWithTag("WaterBowl");

            if (waterBowls.Length != 0 && toolBar.clicked == false)
            {
                placeWaterBottle();
            }

            
        }

        //Step 8 = Cat Drink
        if (promptList[8].activeSelf == true)
        {
            if(GameObject.FindGameObjectsWithTag("filledWaterBowls").Length > 1 && toolBar.clicked == false)
            {
                toolBar.GetCatsToCome();
                // cat is the object found in Step 3; it is paused so it stays put while the water
                // stagnates.
                cat.GetComponent<CatMovement>().catPaused = true;

                if (waitOver == false && running == false)
                {
                    running = true;
                    StartCoroutine(Wait(4));
                }
            }

            if (waitOver == true)
            {
                running = false;
                waitOver = false;
                swapToClean2();
            }
        }

        //Step 9 = Swap to Clean Water bowl index
        if (promptList[9].activeSelf == true)
        {
            if(extraCleaningTools.Swapped == true)
            {
                cleanStagnant();
            }
        }

        //Step 10 = Clean the stagnant water bowl
        if (promptList[10].activeSelf == true)
        {
            //check if water bowls contaminated

            if (waitOver == false && running == false)
            {
                running = true;
                StartCoroutine(Wait(3));
            }

            if (waitOver == true)
            {
                running = false;

                // The cat is resumed only after the stored water bowl leaves the Contamination
                // layer.
                if (contamination[0].gameObject.layer != LayerMask.NameToLayer("Contamination"))
                {
                    cat.GetComponent<CatMovement>().catPaused = false;
                    cat.GetComponent<CatMovement>().ChooseDestination();
                    waitOver = false;

                    endTutorial();
                }
            }
        }
    }

    IEnumerator StartTutorial()
    {
        yield return new WaitForSeconds(3);
        catSpawner.SpawnCat();
        promptList[0].SetActive(true);
    }

    /// <summary>
    /// Sets waitOver after time seconds; callers reset both flags after consuming it.
    /// </summary>
    IEnumerator Wait(float time)
    {
        yield return new WaitForSeconds(time);
        waitOver = true;
    }

    //Prompts

    public void placeFoodBowl()
    {
        //Prompt player to place bowl

        promptList[0].SetActive(false);
        buttonList[2].interactable = true; //make Bowl Tool interactable
        promptList[1].SetActive(true);
        clickList[0].SetActive(true);
    }

    public void placeFood()
    {
        //Prompt Place Food

        promptList[1].SetActive(false);
        buttonList[2].interactable = false; //make Bowl Tool uninteractable
        promptList[2].SetActive(true);
        buttonList[0].interactable = true; //make food tool interactable

    }

    public void swapToClean()
    {
        //Prompt user about swapping tools
        //change poop to false
        clickList[0].SetActive(false);

        promptList[2].SetActive(false);
        buttonList[0].interactable = false; //make food tool uninteractable
        promptList[3].SetActive(true);
        buttonList[4].interactable = true; //Enable swaping tool
    }

    public void cleanPoop()
    {
        //Promt to clean poop

        promptList[3].SetActive(false);
        buttonList[4].interactable = false; // disable swapping tool
        promptList[4].SetActive(true);
        buttonList[6].interactable = true; //make poop tool interactable

        
        
        clickList[1].SetActive(true);
    }

    public void cleanMess()
    {
        //prompt dump dirty bowl

        
        promptList[4].SetActive(false);
        buttonList[6].interactable = false; //make poop tool uninteractable
        promptList[5].SetActive(true);
        buttonList[5].interactable = true; //make the bowl cleaning tool interactable
        
    }

    private void swapToBowls()
    {
        //Prompt User to swap to water bowl placement

        //change empty food to false
        clickList[1].SetActive(false);

        promptList[5].SetActive(false);
        buttonList[5].interactable = false; //make the broom tool uninteractable
        promptList[6].SetActive(true);
        buttonList[9].interactable = true; //make the swap tool interactable
    }

    private void placeWaterBowl()
    {
        //Prompt user to place water bowl

        clickList[2].SetActive(true);
        promptList[6].SetActive(false);
        buttonList[9].interactable = false; //make the swap tool uninteractable
        promptList[7].SetActive(true);
        buttonList[3].interactable = true; //make the water bowl tool interactable

    }

    public void placeWaterBottle()
    {
        //Prompt user to place water contains(last step for placing things)

        promptList[7].SetActive(false);
        buttonList[3].interactable = false; //make the water bowl tool uninteractable
        promptList[8].SetActive(true);
        buttonList[1].interactable = true; //make the water bottle tool interactable
    }

    public void swapToClean2()
    {
        //Prompt to swap tools

        //change water food to false
        clickList[2].SetActive(false);

        promptList[8].SetActive(false);
        buttonList[1].interactable = false; //make the water bottle tool uninteractable
        promptList[9].SetActive(true);
        buttonList[4].interactable = true; //make the swap tool interactable
    }

    public void cleanStagnant()
    {
        //Prompt to clean water with appropiate tool

        clickList[3].SetActive(true);
        promptList[9].SetActive(false);
        buttonList[4].interactable = false; //make the swap tool uninteractable
        promptList[10].SetActive(true);
        buttonList[8].interactable = true; //make the drain tool interactable
    }

    public void endTutorial()
    {
        //goal completed

        buttonList[8].interactable = false; //make the drain tool uninteractable
        clickList[3].SetActive(false);
        promptList[10].SetActive(false);
        promptList[11].SetActive(true);
    }

    //Function for exiting tutorial and begining the endless mode
    public void gameStart()
    {
        //exit game mode

        screen.SetActive(false);
        promptList[11].SetActive(false);

        // Endless mode spawns a cat every 5 seconds and starts the level clock.
        catSpawner.interval = 5f;

        timer.GetComponent<Clock>().enabled = true;

        //make all buttons interactable
        for(int x = 0; x < buttonList.Count; x++)
        {
            buttonList[x].interactable = true;
        }

       
    }

    //functions for skipping tutorials

    public void SkipTutorial(int check)
    {
        // 0 starts endless play right away; 1 runs the tutorial from the start.
        switch(check)
        {
            case 0:
                gameStart();
                break;

            case 1:
                StartCoroutine(StartTutorial());
                break;

        }
    }

}
