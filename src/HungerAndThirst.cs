/*
 * Tracks one cat's hunger and thirst as 0 to 100 values mirrored in two UI fill bars. Start rolls
 * starting levels, marks any full need as already met on CatMovement and asks it for a
 * destination. Eating and drinking refill a bar over the duration the getters compute, and when
 * CatMovement leaves the cat without a destination, both bars drain until the cat gives up and is
 * sent to an exit unsatisfied.
 */
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;

public class HungerAndThirst : MonoBehaviour
{
    #region Vars
    public CatMovement catMovement;

    [Header("Satisfaction value")]
    public float hunger;
    public float thirst;

    [Header("How quickly they starve/get thirsty")]
    [SerializeField] private float hungerRate = 1f;
    [SerializeField] private float thirstRate = 1f;
    [SerializeField] private float timeToEmptyFoodOrThirstBar = 40f;

    public float[] randomRange;
    private int randomIndex;
    public bool starveAndThirst;
    public bool unsatisfied;
    [Header("Eating/drinking")]
    public float TimeTaken;
    public float MaxTimeTaken = 5f;
    private float Timer = 0f;
    public bool ConsumingFood;
    public bool ConsumingWater;

    [Header("Hunger/Thirst bar")]
    public Image thirstImage;
    public Image hungerImage;
    private float currentFillAmount;

    [SerializeField] private bool tutorialActive;
    #endregion
    void Start()
    {
        if (randomRange.Length > 0)
        {
            //set the hunger and thirst at a random value from the predetermined range
            randomIndex = UnityEngine.Random.Range(0, randomRange.Length);
            hunger = randomRange[randomIndex];

            randomIndex = UnityEngine.Random.Range(0, randomRange.Length);
            thirst = randomRange[randomIndex];

            // Rerolls while both are 100 or more, so every cat starts needing at least one of food
            // or water. With randomRange {40, 100}, rolling hunger 100 and thirst 40 marks the cat
            // as fed and shows bars at 1.0 and 0.4.
            while (thirst >= 100f && hunger >= 100f)
            {
                randomIndex = UnityEngine.Random.Range(0, randomRange.Length);
                hunger = randomRange[randomIndex];

                randomIndex = UnityEngine.Random.Range(0, randomRange.Length);
                thirst = randomRange[randomIndex];
            }
            if (thirst >= 100f)
            {
                catMovement.hasCatDrank = true;
            }
            if (hunger >= 100f)
            {
                catMovement.hasCatAte = true;
            }

            //sets the hunger and thirst bar on the cat to display this random value
            thirstImage.fillAmount = thirst / 100;
            hungerImage.fillAmount = hunger / 100;

            // Called after the met-need flags are set so the search looks only for bowls still
            // needed; with an empty randomRange this call is skipped.
            catMovement.ChooseDestination();

        }
    }
    void Update()
    {
        CheckEatingDrinking();
        DecreaseHungerThirst();
    }
    void DepleteHungerBar(Image image)
    {
        float start = image.fillAmount;
        // The bar drains 1/timeToEmptyFoodOrThirstBar per second times the rate; at 40 and rate 1
        // a half bar empties in 20 seconds. hunger is kept equal to the bar times 100.
        float increment = 1f / timeToEmptyFoodOrThirstBar;

        float end = Mathf.Clamp01(start - increment * Time.deltaTime * hungerRate);

        image.fillAmount = end;
        hunger = end * 100;
    }

    void DepleteThirstBar(Image image)
    {
        float start = image.fillAmount;
        float increment = 1f / timeToEmptyFoodOrThirstBar;

        float end = Mathf.Clamp01(start - increment * Time.deltaTime * thirstRate);

        image.fillAmount = end;
        thirst = end * 100;
    }
    public float getEatingDuration()
    {
        currentFillAmount = hungerImage.fillAmount;
        // Duration scales with how empty the need is: hunger 40 with MaxTimeTaken 5 gives 5 × 0.6
        // = 3 seconds. The starting fill is saved so the refill starts from it.
        TimeTaken = (MaxTimeTaken * (1 - (hunger / 100)));
        ConsumingFood = true;
        return TimeTaken;
    }
    public float getDrinkingDuration()
    {
        currentFillAmount = thirstImage.fillAmount;
        TimeTaken = (MaxTimeTaken * (1 - (thirst / 100)));
        ConsumingWater = true;
        return TimeTaken;
    }
    private void CheckEatingDrinking()
    {
        // Only one refill runs at a time and both share Timer; water waits while food is
        // refilling.
        if (ConsumingFood == true)
        {
            Timer += Time.deltaTime;
            // Fill moves linearly from the saved start to full; from 0.4 over 3 seconds it reads
            // 0.7 at 1.5 seconds.
            float fillProgress = Mathf.Clamp01(Timer / TimeTaken);
            float value = Mathf.Lerp(currentFillAmount, 1, fillProgress);
            hungerImage.fillAmount = value;

            if (fillProgress >= 1)
            {
                ConsumingFood = false;
                Timer = 0f;

            }
        }
        else if (ConsumingWater == true)
        {
            Timer += Time.deltaTime;
            float fillProgress = Mathf.Clamp01(Timer / TimeTaken);
            float value = Mathf.Lerp(currentFillAmount, 1, fillProgress);
            thirstImage.fillAmount = value;

            if (fillProgress >= 1)
            {
                ConsumingWater = false;
                Timer = 0f;

            }
        }
    }

    void DecreaseHungerThirst()
    {
        // Draining runs only while CatMovement has flagged the cat as without a destination and no
        // tutorial is active.
        if (starveAndThirst == true && tutorialActive != true)
        {
            if (hungerImage.fillAmount < 1.0f)
            {
                DepleteHungerBar(hungerImage);
            }
            if (thirstImage.fillAmount < 1.0f)
            {
                DepleteThirstBar(thirstImage);
            }
            // The cat gives up when both bars are empty, or when the one need it still has is
            // empty.
            if ((hungerImage.fillAmount <= 0.0f && thirstImage.fillAmount <= 0.0f) || (catMovement.hasCatAte == true && thirstImage.fillAmount <= 0.0f) || (catMovement.hasCatDrank == true && hungerImage.fillAmount <= 0.0f))
            {
                // Turning the flag off makes this run once; LocationSecured lets CatMovement's
                // FixedUpdate walk the cat out, and unsatisfied makes WalkOutOfScene take the
                // penalty path.
                starveAndThirst = false;
                catMovement.LocationSecured = true;
                NNConstraint constraint = NNConstraint.Default;
                constraint.constrainWalkability = false;
                catMovement.destination = catMovement.exit;
                GraphNode catNode = AstarPath.active.GetNearest(transform.position, constraint).node;
                GraphNode destinationNode = AstarPath.active.GetNearest(catMovement.destination.position, constraint).node;

                if (PathUtilities.IsPathPossible(catNode, destinationNode))
                {
                    catMovement.aiSetter.target = catMovement.destination;
                    catMovement.catAnimator.SetBool("Idle", false);
                    unsatisfied = true;
                }
                else
                {
                    catMovement.destination = catMovement.exit2;
                    destinationNode = AstarPath.active.GetNearest(catMovement.destination.position, constraint).node;
                    if (PathUtilities.IsPathPossible(catNode, destinationNode))
                    {
                        catMovement.aiSetter.target = catMovement.destination;
                        catMovement.catAnimator.SetBool("Idle", false);
                        unsatisfied = true;
                    }
                    else
                    {
                        // With neither exit reachable the cat idles; no retry comes from here
                        // until starveAndThirst is set again.
                        catMovement.destination = null;
                        catMovement.catAnimator.SetBool("Idle", true);
                    }
                }

            }
        }
    }
}
