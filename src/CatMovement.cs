/*
 * Drives one cat through its visit: pick the nearest free filled bowl it still needs, walk there,
 * eat or drink, then head for an exit once both needs are met. ChooseDestination is the hub: it
 * reserves a bowl by moving it to the selected layer, checks reachability on the A* graph and
 * hands the target to AIDestinationSetter, and Eat and Drink end by calling it again. FixedUpdate
 * runs pooping, arrival, facing and exit checks only while LocationSecured is true and a
 * destination is set. Cats share bowl availability through bowl tags and layers, and a leaving cat
 * updates the spawner and the cleanliness score.
 */
using System.Collections;
using Pathfinding;
using UnityEngine;
using UnityEngine.Rendering;

public class CatMovement : MonoBehaviour
{
    #region Variables

    [Header("Satisfied conditions")]
    //if cat has eaten and drank it will wait till they leave the scene and incremennt the count
    public bool hasCatAte;
    public bool hasCatDrank;

    [Header("Where to go and how")]
    public Transform destination;
    public GameObject[] filledFoodBowls;
    public GameObject[] filledWaterBowls;
    public Transform exit;
    public Transform exit2;
    /// <summary>
    /// True while the cat has a target to act on; EatAndDrink clears it during a meal so
    /// FixedUpdate pauses, and BeserkCat and HungerAndThirst set it when they redirect the cat.
    /// </summary>
    public bool LocationSecured = false;
    Vector3 direction;
    public AIDestinationSetter aiSetter;

    [Header("Contamination")]
    public GameObject contamination;
    public bool pooped = false;
    [SerializeField] private int poopCount;
    [SerializeField] private int maxPoopCount = 1;
    public float randomInterval = 2f;
    private float timer = 0;
    public int MessOdds;
    /// <summary>
    /// Used as the exclusive upper bound of Random.Range(1, PoopOdds), so with 7 a roll of 1 comes
    /// up once in six tries.
    /// </summary>
    private int PoopOdds = 7;
    bool Overlapping = false;
    /// <summary>
    /// Drink keeps water in a full bowl when a roll from 0 to 5 is at most this value; 3 gives four
    /// chances in six.
    /// </summary>
    public int waterOdds = 3;

    [Header("Misc")]
    public BeserkCat beserkCat;
    public HungerAndThirst hungerAndthirst;
    public Animator catAnimator;
    [SerializeField] CleanlinessBar cleaninessBar;
    [SerializeField] CatCountAndSpawner catCount;
    [SerializeField] public bool catPaused;
    GameObject listOfCats;
    #endregion

    private void Start()
    {
        // Cats under this object are the ones GetCatsToCome can wake; the lookup falls back to an
        // object named Cats.
        listOfCats = GameObject.Find("Cats Parent");
        if (listOfCats == null)
        {
            listOfCats = GameObject.Find("Cats");
            Debug.Log("No GameObject named 'Cats Parent' found in scene");
        }
        if (transform.position.x > 0)
        {
            Vector3 scale = transform.localScale;
            scale.x *= -1;
            transform.localScale = scale;
        }
        var exitObject = GameObject.Find("CatExit");
        var exit2Object = GameObject.Find("CatExit2");
        if (exitObject != null)
        {
            exit = exitObject.transform;
        }
        if (exit2Object != null)
        {
            exit2 = exit2Object.transform;
        }
        // Both lookups go by scene object name; if either object is missing, Find returns null and
        // the GetComponent call throws.
        cleaninessBar = GameObject.Find("Cleanliness Score").GetComponent<CleanlinessBar>();
        catCount = GameObject.Find("EventManager").GetComponent<CatCountAndSpawner>();
        catAnimator.SetBool("Idle", true);
    }

    void FixedUpdate()
    {
        if (LocationSecured == true && destination != null)
        {
            PoopIfEaten();
            EatAndDrink();
            SetSpriteDirection();
            WalkOutOfScene();
        }
        else
        {
            // Zeroing here means the poop interval restarts from scratch after every meal or idle
            // spell.
            timer = 0;
        }
    }

    #region Functions
    public void SetSpriteDirection()
    {
        // Facing uses a fixed x scale of 16 and the sign mirrors the sprite. The side names first
        // set the facing for arrival, with Left giving +16 and Right -16.
        if (destination.name == "Left")
        {
            Vector3 scale = transform.localScale;
            scale.x = 16;
            transform.localScale = scale;
        }
        else if (destination.name == "Right")
        {
            Vector3 scale = transform.localScale;
            scale.x = -16;
            transform.localScale = scale;
        }

        direction = destination.position - transform.position;
        // While more than 0.3 units away, the movement direction overrides that: heading left
        // gives -16, right +16, and straight up or down keeps the current facing.
        if (Vector2.Distance(transform.position, destination.position) > 0.3f)
        {
            if (direction.x < 0)
            {
                // Left
                Vector3 scale = transform.localScale;
                scale.x = -16;
                transform.localScale = scale;
            }
            else if (direction.x > 0)
            {
                // Right
                Vector3 scale = transform.localScale;
                scale.x = 16;
                transform.localScale = scale;
            }
        }
    }

    public void PoopIfEaten()
    {
        timer += Time.deltaTime;
        // Pooping is rolled every randomInterval seconds, only after eating, once per cat, and not
        // while inside a trigger collider.
        if (timer >= randomInterval && !pooped && hasCatAte == true && Overlapping != true)
        {
            timer = 0;
            if (Random.Range(1, PoopOdds) == 1)
            {
                // Only counts while heading to exit, not exit2, and still more than 1 unit from
                // it; with maxPoopCount 1 the first successful roll spawns the contamination at
                // the cat's x and y with z 0.
                if (Vector2.Distance(transform.position, destination.position) > 1)
                {
                    if (destination == exit)
                    {
                        poopCount += 1;
                        if (poopCount >= maxPoopCount)
                        {
                            Vector3 tilePosition = new Vector3(transform.position.x, transform.position.y, 0);
                            Instantiate(contamination, tilePosition, Quaternion.identity);
                            pooped = true;
                        }
                    }
                }
            }
        }
    }
    public void EatAndDrink()
    {
        // Arrival at a bowl side is within 0.3 units; exits are handled by WalkOutOfScene instead.
        if (Vector2.Distance(transform.position, destination.position) <= 0.3f && destination != exit && destination != exit2)
        {
            if (destination.name == "Left")
            {
                Vector3 scale = transform.localScale;
                scale.x = 16;
                transform.localScale = scale;
            }
            else if (destination.name == "Right")
            {
                Vector3 scale = transform.localScale;
                scale.x = -16;
                transform.localScale = scale;
            }

            // Bowl destinations are the Left or Right children, so the bowl itself is the parent.
            GameObject bowl = destination.gameObject.transform.parent.gameObject;

            if (bowl.CompareTag("filledFoodBowls"))
            {
                if (!hasCatAte)
                {

                    // Clearing LocationSecured stops FixedUpdate from re-entering here during the
                    // meal, and the tag change removes the bowl from other cats' filled-bowl
                    // searches.
                    LocationSecured = false;
                    bowl.tag = "FoodBowl";
                    transform.position = destination.position;
                    StartCoroutine(Eat());
                }
            }
            else if (bowl.CompareTag("filledWaterBowls"))
            {
                if (!hasCatDrank)
                {
                    LocationSecured = false;
                    bowl.tag = "WaterBowl";
                    transform.position = destination.position;
                    StartCoroutine(Drink());
                }
            }
            else
            {
                Debug.Log("Unknown object collision");
            }
        }
    }

    public void WalkOutOfScene()
    {
        // && binds tighter than ||, so this reads as within 0.2 units of exit, or within 0.2 units
        // of exit2.
        if (Vector2.Distance(transform.position, destination.position) < 0.2f && destination == exit || Vector2.Distance(transform.position, destination.position) < 0.2f && destination == exit2)
        {
            // A satisfied cat counts as fed and raises the cleanliness score; an unsatisfied one
            // lowers it and lets the spawner send another cat.
            if (!hungerAndthirst.unsatisfied)
            {
                catCount.catsFed += 1;
                catCount.UpdateCatCount();
                cleaninessBar.AddScore();
            }
            else if (hungerAndthirst.unsatisfied)
            {
                cleaninessBar.ReduceScore();
                catCount.AddCat();
            }
            else
            {
                Debug.LogError("CatCountAndSpawner script not found on the object with tag 'catCounter'.");
            }

            // Destroy
            Destroy(gameObject);
        }
    }

    public void ChooseDestination()
    {
        Debug.Log("cat picking new destination");
        // Starvation is off while a destination is being sought and is turned back on at the end
        // only if none was found.
        hungerAndthirst.starveAndThirst = false;

        if (destination != null)
        {
            // Releases the bowl that held the previous reservation; a bowl destination is a Left
            // or Right child, so its parent is the bowl.
            destination.transform.parent.gameObject.layer = LayerMask.NameToLayer("Default");
        }

        // Bowls are searched while either need remains; a cat with both needs met goes to the exit
        // branch.
        if (!hasCatAte || !hasCatDrank)
        {
            // Find all filled bowl game objects and store in list
            filledFoodBowls = GameObject.FindGameObjectsWithTag("filledFoodBowls");
            filledWaterBowls = GameObject.FindGameObjectsWithTag("filledWaterBowls");

            // combines the food and water bowls into one array
            GameObject[] filledBowls = new GameObject[filledFoodBowls.Length + filledWaterBowls.Length];
            System.Array.Copy(filledFoodBowls, filledBowls, filledFoodBowls.Length);
            System.Array.Copy(filledWaterBowls, 0, filledBowls, filledFoodBowls.Length, filledWaterBowls.Length);
            Debug.Log("filledBowls array length is: " + filledBowls.Length.ToString());

            // if there are no filled bowls available, make cat leave
            if (filledBowls.Length == 0 || filledBowls == null)
            {
                LocationSecured = false;
                Debug.LogWarning("No filledBowls found");
                return;
            }

            // Set first filled bow in array to destination
            destination = filledBowls[0].transform;
            // The loop weighs the first bowl too, so a reserved or unneeded first bowl is passed over.
            float shortestDis = float.MaxValue;

            // Loop through list and find closest valid one
            foreach (GameObject compareFilledBowl in filledBowls)
            {
                // If this bowl isn't already targetted
                if (compareFilledBowl.layer == LayerMask.NameToLayer("Default"))
                {
                    // if is closer than the current destination, store this object as destination
                    float newDis = Vector2.Distance(transform.position, compareFilledBowl.transform.position);

                    // Only Default-layer bowls count, since selected or contaminated ones are
                    // taken or unusable, and only bowl types still needed. Example: a cat that has
                    // eaten, with water bowls 3 and 5 units away, picks the one at 3 and skips
                    // every food bowl.
                    if (newDis < shortestDis)
                    {
                        if (compareFilledBowl.tag == "filledFoodBowls" && !hasCatAte || compareFilledBowl.tag == "filledWaterBowls" && !hasCatDrank)
                        {
                            destination = compareFilledBowl.transform;
                            shortestDis = newDis;
                        }
                    }
                }
            }

            if (destination.gameObject.name != "StandInFoodBowl" && destination.gameObject.name != "StandInWaterBowl")
            {
                // Re-checked because destination may still be the array's first bowl, which stays
                // chosen when no bowl passes the loop.
                if (destination.gameObject.layer == LayerMask.NameToLayer("Default"))
                {
                    // Moving the bowl to the selected layer is the reservation that hides it from
                    // other cats' searches.
                    destination.gameObject.layer = LayerMask.NameToLayer("selected");
                    LocationSecured = true;

                    // choose closest food bowl left vs right
                    Transform left = destination.gameObject.transform.Find("Left");
                    Transform right = destination.gameObject.transform.Find("Right");
                    float distToLeft = Vector3.Distance(transform.position, left.position);
                    float distToRight = Vector3.Distance(transform.position, right.position);
                    if (distToLeft < distToRight)
                    {
                        destination = left;
                    }
                    else
                    {
                        destination = right;
                    }

                    // Check if path possible
                    NNConstraint constraint = NNConstraint.Default;
                    constraint.constrainWalkability = false;
                    GraphNode catNode = AstarPath.active.GetNearest(transform.position, constraint).node;
                    GraphNode destNode = AstarPath.active.GetNearest(destination.position, constraint).node;

                    if (PathUtilities.IsPathPossible(catNode, destNode))
                    {
                        Debug.Log("Path possible. Destination is: " + destination);
                        aiSetter.target = destination;
                        catAnimator.SetBool("Idle", false);
                    }
                    else
                    {
                        Debug.Log(destination);
                        // Try and access the other food bowl
                        if (destination == left)
                        {
                            destination = right;
                        }
                        else if (destination == right)
                        {
                            destination = left;
                        }
                        Debug.Log(destination);

                        destNode = AstarPath.active.GetNearest(destination.position, constraint).node;
                        if (PathUtilities.IsPathPossible(catNode, destNode))
                        {
                            Debug.Log("Path possible. Destination is: " + destination);
                            aiSetter.target = destination;
                            catAnimator.SetBool("Idle", false);
                        }
                        else
                        {
                            Debug.Log("Path not possible");
                            // Neither side is reachable: release the bowl, clear the pathfinding
                            // target and idle; the null destination turns starvation on below.
                            LocationSecured = false;
                            aiSetter.target = null;
                            destination.transform.parent.gameObject.layer = LayerMask.NameToLayer("Default");
                            destination = null;
                            catAnimator.SetBool("Idle", true);
                        }
                    }
                }
            }
            else
            {
                // A bowl named StandInFoodBowl or StandInWaterBowl is not taken: the cat idles
                // without a destination, which turns starvation on below, and GetCatsToCome can
                // wake it later.
                catAnimator.SetBool("Idle", true);
                destination.transform.parent.gameObject.layer = LayerMask.NameToLayer("Default");
                destination = null;
                LocationSecured = false;
            }
        }

        // if cat has had food + water but hasnt walked out of scene
        else if (hasCatAte == true && hasCatDrank == true && catPaused == false)
        {
            // Exit is tried first and exit2 only if exit is unreachable; if neither is, the cat
            // idles with no destination and starvation resumes.
            destination = exit;
            LocationSecured = true;

            // Check if path possible
            NNConstraint constraint = NNConstraint.Default;
            constraint.constrainWalkability = false;
            GraphNode catNode = AstarPath.active.GetNearest(transform.position, constraint).node;
            GraphNode destNode = AstarPath.active.GetNearest(destination.position, constraint).node;
            if (PathUtilities.IsPathPossible(catNode, destNode))
            {
                aiSetter.target = destination;
                catAnimator.SetBool("Idle", false);
            }
            else
            {
                destination = exit2;
                destNode = AstarPath.active.GetNearest(destination.position, constraint).node;
                if (PathUtilities.IsPathPossible(catNode, destNode))
                {
                    aiSetter.target = destination;
                    catAnimator.SetBool("Idle", false);
                }
                else
                {
                    LocationSecured = false;
                    destination = null;
                    catAnimator.SetBool("Idle", true);
                }
            }
        }
        else
        {
            // Reached only when both needs are met but catPaused is set; the cat idles and its
            // destination is left as it was.
            catAnimator.SetBool("Idle", true);
        }

        // starve and thirst if cats are still in scene but no destination was assigned
        if (destination == null)
        {
            hungerAndthirst.starveAndThirst = true;
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // Set while touching any trigger collider and cleared on leaving one; PoopIfEaten waits
        // while it is set.
        Overlapping = true;
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        Overlapping = false;
    }

    public IEnumerator Eat()
    {
        // getEatingDuration also starts HungerAndThirst refilling the hunger bar over the same
        // span.
        float EatingTime = hungerAndthirst.getEatingDuration();
        Debug.Log(EatingTime);
        catAnimator.SetBool("Eating", true);
        yield return new WaitForSeconds(EatingTime);
        catAnimator.SetBool("Eating", false);
        hasCatAte = true;
        // A mess happens with chance 1 in MessOdds: with MessOdds 3 the roll is 0, 1 or 2 and only
        // 2 messes.
        int num = Random.Range(0, MessOdds);
        SpriteRenderer rend = destination.transform.parent.GetComponent<SpriteRenderer>();

        if (num == MessOdds - 1)
        {
            // The Contamination layer keeps the bowl out of every cat's search, which accepts only
            // Default, and the bowl starts drawing pests.
            destination.transform.parent.gameObject.layer = LayerMask.NameToLayer("Contamination");
            rend.sprite = GlobalSpriteStorage.contaminatedFoodBowl;
            destination.parent.gameObject.GetComponent<PestAttraction>().pestArrival = true;
        }
        else
        {
            destination.transform.parent.gameObject.layer = LayerMask.NameToLayer("Default");
            rend.sprite = GlobalSpriteStorage.emptyFoodBowl;
            destination.parent.gameObject.GetComponent<MoveUnfilled>().enabled = true;
        }

        // Clearing destination first stops ChooseDestination from resetting the bowl's layer to
        // Default, which would undo the Contamination layer set above.
        destination = null;
        ChooseDestination();
    }

    public IEnumerator Drink()
    {
        float DrinkingTime = hungerAndthirst.getDrinkingDuration();
        catAnimator.SetBool("Drinking", true);
        yield return new WaitForSeconds(DrinkingTime);
        catAnimator.SetBool("Drinking", false);
        hasCatDrank = true;
        // A roll from 0 to 5 at or below waterOdds drops a full bowl to half and a half bowl to
        // empty; a higher roll empties it outright.
        int num = Random.Range(0, 6);
        SpriteRenderer rend = destination.transform.parent.GetComponent<SpriteRenderer>();
        destination.transform.parent.gameObject.layer = LayerMask.NameToLayer("Default");

        if (num <= waterOdds)
        {
            if (rend.sprite == GlobalSpriteStorage.halfEmptyWaterBowl)
            {
                rend.sprite = GlobalSpriteStorage.emptyWaterBowl;
            }
            else
            {
                rend.sprite = GlobalSpriteStorage.halfEmptyWaterBowl;
                // A half-empty bowl is re-tagged as filled so other cats can use it, and idle cats
                // are told to search again.
                destination.transform.parent.gameObject.tag = "filledWaterBowls";
                GetCatsToCome();
            }
        }
        else
        {
            rend.sprite = GlobalSpriteStorage.emptyWaterBowl;
            destination.parent.gameObject.GetComponent<MoveUnfilled>().enabled = true;
        }

        destination = null;

        ChooseDestination();
    }
    public void GetCatsToCome()
    {
        // GetComponentsInChildren returns every descendant, including the root and nested parts of
        // cats, so the root, this cat and objects without CatMovement are skipped.
        Transform[] childTransforms = listOfCats.GetComponentsInChildren<Transform>();
        foreach (Transform childTransform in childTransforms)
        {
            if (childTransform.gameObject != listOfCats && childTransform.gameObject != gameObject)
            {
                CatMovement catmov = childTransform.gameObject.GetComponent<CatMovement>();
                HungerAndThirst hungerAndThirst_script = childTransform.gameObject.GetComponent<HungerAndThirst>();
                if(catmov != null)
                {
                    if (catmov.destination != null)
                    {
                        Debug.Log(catmov.LocationSecured + " " + catmov.destination.gameObject.name);
                    }
                    // Cats in the middle of a meal are left alone; others re-run their search if
                    // they have no target or are headed to a bowl named StandInFoodBowl or
                    // StandInWaterBowl.
                    if (!hungerAndThirst_script.ConsumingFood && !hungerAndThirst_script.ConsumingWater)
                    {
                        if (catmov.LocationSecured == false || (catmov.LocationSecured == true && catmov.destination.gameObject.name == "StandInFoodBowl") || (catmov.LocationSecured == true && catmov.destination.gameObject.name == "StandInWaterBowl"))
                        {
                            catmov.ChooseDestination();
                            Debug.Log("CatMovement2");
                        }
                    }
                }
            }
        }
    }

    #endregion
}
