/*
 * Turns a filled water bowl stagnant after it has been left for timeUntilStagnation seconds. Once
 * stagnant, it sets pestArrival on its PestAttraction, which starts that component's own pest
 * timer and pauses this one.
 */
using UnityEngine;

public class WaterStagnation : MonoBehaviour
{
    public float timeUntilStagnation;
    [SerializeField] private float timer;
    [SerializeField] private PestAttraction pests;
    public SpriteRenderer Renderer;

    // Start is called before the first frame update
    void Start()
    {
        Renderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if(pests.pestArrival == false)
        {
           BecomeStagnent();
        }    
    }

    void BecomeStagnent()
    {
       if(gameObject.tag == "filledWaterBowls" && gameObject.layer != LayerMask.NameToLayer("selected"))
        {
            timer += Time.deltaTime;
            if (timer >= timeUntilStagnation) 
            {
                timer = 0f;
                // Moving the bowl to the Contamination layer lets the Cleaning drain tool and
                // CleanlinessBar pick it up.
                gameObject.layer = LayerMask.NameToLayer("Contamination");
                Renderer.sprite = GlobalSpriteStorage.stagnentWaterBowl;
                pests.pestArrival = true;
            }            
        }
       else
        {
            // A bowl whose tag is not "filledWaterBowls", or one on the "selected" layer, restarts
            // the countdown from zero.
            timer = 0f; //reset the timer to zero
        }
    }
}
