using UnityEngine;

/// <summary>
/// Counts down to pest arrival once pestArrival is set, then swaps in a pest sprite, costs
/// cleanliness once and retags the object "Pests".
/// </summary>
public class PestAttraction : MonoBehaviour
{
    public float timeUntilPestArrive; //time till pests arrive
    private float timer; //timer to keep track
    public bool pestArrival; //bool to check arrival
    [SerializeField] private float contaminatedSourceId;
    private SpriteRenderer Renderer;


    void Start()
    {
        Renderer = GetComponent<SpriteRenderer>();
    }


    void Update()
    {
        AttractPests();
    }

    void AttractPests()
    {
        // The timer only runs while pestArrival is true; clearing it (as cleaning does) restarts
        // the wait from zero.
        if(pestArrival) //if pests are on their way
        {
            timer += Time.deltaTime;
            if (timer >= timeUntilPestArrive) //if the timer runs for the desired duration(specified)
            {
                timer = 0f; //reset the timer to zero

                // The id is a float, so only exact values 0 and 1 pick a sprite; any other id
                // keeps the current sprite but still costs score.
                switch(contaminatedSourceId)
                {
                    case 0:
                        Renderer.sprite = GlobalSpriteStorage.FoodBowlWithPests; //change the current sprite to an otherone(another higher contaminated sprite)
                        break;
                    case 1:
                        Renderer.sprite = GlobalSpriteStorage.WaterBowlWithPests; //change the current sprite to an otherone(another higher contaminated sprite)
                        break;
                }

                // Looked up by name each time pests arrive; if no object is named "Cleanliness
                // Score", Find returns null and GetComponent throws.
                CleanlinessBar cleanlinessBar = GameObject.Find("Cleanliness Score").GetComponent<CleanlinessBar>(); //find cleanliness bar

                if (cleanlinessBar != null) //check if bar is present
                {
                    cleanlinessBar.ReduceScore(); //decrease score since pests are around now
                    // The "Pests" tag makes the cleaning tools skip this object, and it is only
                    // set when the bar was found.
                    gameObject.tag = "Pests"; //change active object tag to pests
                }

                // Cleared so the penalty happens once per arrival rather than every
                // timeUntilPestArrive seconds.
                pestArrival = false;
            }
        }

        else 
        {
            timer = 0f; //reset the timer to zero
        }
    }

}
