using UnityEngine.UI;
using UnityEngine;
using TMPro; 


public class Clock : MonoBehaviour
{
    [Header("Gamelevel length")]
    public float levelDuration; //the time length of the level in minutes
    private float levelDurationSec; // the time converted in seconds 

    [Header("Time passed and visual indicators")]
    [SerializeField] private float timePassed; //the time passed since the game had been running
    public Image timerImage; //timer thats used to indicate its time for the game to end
    private bool timerStart; //bool to start the timer 
    public RectTransform clockHandle; //timer that indicates the manner in which time had passed 
    public TextMeshProUGUI timerText; //temporary for debugging reasons
    

    [Header("Misc")]
    public GameObject eventManager;
    public CatCountAndSpawner catCount;
    public WinOrLose winOrLose;
    public CleanlinessBar cleaninessBar;


    // Start is called before the first frame update
    void Start()
    {
        //reference to gameObject
        eventManager = GameObject.Find("EventManager");
        winOrLose = eventManager.GetComponent<WinOrLose>();
        catCount = eventManager.GetComponent<CatCountAndSpawner>();

        cleaninessBar = GameObject.Find("Cleanliness Score").GetComponent<CleanlinessBar>();

        // levelDuration is given in minutes; 2 gives 120 seconds.
        levelDurationSec = levelDuration * 60f;
        timerStart = true;
        timerText.color = Color.white;

    }

    // Update is called once per frame
    void Update()
    {
        if (timerStart)
        {
            timePassed += Time.deltaTime;

            //convert the time to represent a fraction of the total duration 
            float timerImageFill = Mathf.Clamp01(timePassed / levelDurationSec);
            //lerp the value for circle fill
            float circleFill = Mathf.Lerp(0, 1, timerImageFill);

            //rotate clockhandle
            clockHandle.rotation = Quaternion.Euler(0,0, Mathf.Lerp(0,-360, timerImageFill));

            //Round the remaining time upwards to the next integer and set it to the gameobject
            int remainingTime = Mathf.CeilToInt(levelDurationSec - timePassed);            
            timerText.text = remainingTime.ToString();

            timerImage.fillAmount = circleFill;

            //start countdown on the timer indicator when the time is under 10 seconds
            if(timePassed >= (levelDurationSec - 10)) 
            {
                //use this to start a countdown indicator
                timerText.color = Color.red;
            }

            //WinOrLose Condition
            //If the cat count is < goal, lose
            if (timePassed >= levelDurationSec && catCount.catsHaveBeenFed == false)
            {
                winOrLose.Lose();
            }
            
            //if the cat count is > goal and the bar is at least 50%, win
            else if (timePassed >= levelDurationSec && catCount.catsHaveBeenFed == true && cleaninessBar.cleanlinessImage.fillAmount >= 0.5f)
            {
                winOrLose.Win();
            }

            //if the bar is under 50%, lose
            else if (timePassed >= levelDurationSec && cleaninessBar.cleanlinessImage.fillAmount < 0.5f || timePassed >= levelDurationSec && catCount.catsHaveBeenFed == false)
            {
                winOrLose.Lose();
            }



        }
        
    }
}
