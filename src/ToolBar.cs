/*
 * Drag-and-drop toolbar for a cat-care scene. LoadItem spawns the prefab for a chosen id at the
 * cursor. While clicked is set, Update keeps the item on the mouse, and a left click runs the
 * action for itemId: fill a bowl, place a bowl, or delete what lies under the cursor, each found
 * by a 2D raycast. A successful fill swaps the bowl's sprite and tag and asks idle cats to choose
 * new destinations. Clicks on a wrong target show a copy of a hidden "invalid" text at the cursor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ToolBar : MonoBehaviour
{
    public GameObject bowl;
    public GameObject water;
    public GameObject waterbottle;
    public GameObject foodbag;
    public GameObject trashcan;

    /// <summary>
    /// Id of the item currently held, or -1 when nothing is held. LoadItem compares against it, so
    /// choosing the same button twice keeps the existing copy instead of spawning another.
    /// </summary>
    public int check = -1;
    public GameObject selectedItem = null;

    public string hold = null;
    /// <summary>
    /// Parent object whose child transforms GetCatsToCome scans. Start finds it by name.
    /// </summary>
    private GameObject listOfCats;
    public bool placed;
    public bool clicked;
    /// <summary>
    /// Picks the action PlaceItem runs: 0 fills a food bowl, 1 fills a water bowl, 2 places a food
    /// bowl, 3 places a water bowl, 4 deletes.
    /// </summary>
    public int itemId;

    public CleanlinessBar cleaninessBar; //plus point when trash item

    /// <summary>
    /// Template object under "Invalid Text Parent" that InvalidPlacement clones at the cursor.
    /// </summary>
    private GameObject InvalidPlacementTxt;

    // Start is called before the first frame update
    void Start()
    {
        // "Cats Parent" is tried first and "Cats" second. GetCatsToCome relies on one of them
        // being found.
        listOfCats = GameObject.Find("Cats Parent");

        //InvalidPlacement
        InvalidPlacementTxt = transform.parent.Find("Invalid Text Parent").Find("InvalidPlacement Obj").gameObject;

        if (listOfCats == null)
        {
            listOfCats = GameObject.Find("Cats");
            Debug.Log("No GameObject named 'Cats Parent' found in scene");
        }
        if (listOfCats == null)
        {
            Debug.Log("No GameObject named 'Cats' found in scene");
        }
    }

    // Update is called once per frame
    void Update()
    {
        // MoveItem moves the item once and then ends, so starting it every frame is what keeps the
        // held item on the cursor.
        StartCoroutine(MoveItem());
        // A click only acts while an item is held. LoadItem sets clicked and Unclick clears it.
        if (Input.GetMouseButtonDown(0) && clicked == true)
        {
            PlaceItem();
        }
    }

    public IEnumerator MoveItem()
    {
        if (clicked == true && selectedItem != null)
        {
            // Assigning the result to a Vector2 drops z, so the item is positioned at z 0.
            Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            selectedItem.transform.position = mousePosition;
            yield return null;
        }
    }

    /// <summary>
    /// Snaps the carried item onto the bowl's "FillSpace" child and sets its Animator's AnimActive
    /// flag, then destroys it after 1.5 s of scaled time. Clearing clicked right away stops Update
    /// from dragging it during the animation.
    /// </summary>
    public IEnumerator PlayAnim(GameObject selectedItem, GameObject hold)
    {
        selectedItem.transform.position = hold.transform.Find("FillSpace").position;
        clicked = false;

        // animation
        selectedItem.GetComponent<Animator>().SetBool("AnimActive", true);
        yield return new WaitForSeconds(1.5f);
        Destroy(selectedItem);
    }

    /// <summary>
    /// Ids outside 0–4 match no case, so nothing happens.
    /// </summary>
    public void PlaceItem()
    {
        switch (itemId)
        {
            case 0:
                FillFoodBowl();
                break;
            case 1:
                FillWaterBowl();
                break;
            case 2:
                PlaceFoodBowl();
                break;
            case 3:
                PlaceWaterBowl();
                break;
            case 4:
                TrashItem2();
                break;
        }
    }
    /// <summary>
    /// Clears only the hold state; selectedItem keeps its reference. Since check becomes -1, the
    /// next LoadItem destroys whatever selectedItem still refers to. For that reason the
    /// bowl-placing paths set it to null first.
    /// </summary>
    private void Unclick()
    {
        clicked = false;
        check = -1; //reset
    }
    private void FillFoodBowl()
    {
        // A raycast with a zero direction acts as a point query for the 2D collider under the
        // mouse.
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

        if (hit.collider != null)
        {
            Debug.Log(hit.collider.gameObject);
        }
        // Only an empty bowl matches: tag "FoodBowl" on the Default layer. Filling renames the
        // tag, so the same bowl cannot be filled twice.
        if (hit.collider != null && hit.collider.gameObject.tag == "FoodBowl" && hit.collider.gameObject.layer == LayerMask.NameToLayer("Default"))
        {
            GameObject fillplace = hit.collider.gameObject;
            // The bowl's MoveUnfilled component is switched off once it is filled. Placing a bowl
            // is what switches it on.
            fillplace.GetComponent<MoveUnfilled>().enabled = false;

            // PlayAnim destroys the carried bag, so this success path needs no Destroy of its own.
            StartCoroutine(PlayAnim(selectedItem, fillplace));

            fillplace.GetComponent<SpriteRenderer>().sprite = GlobalSpriteStorage.fullFoodBowl;
            // TutorialLevel counts objects with this tag to detect that bowls were filled.
            fillplace.tag = "filledFoodBowls"; //set flag to filledBowls

            GetCatsToCome();
            Unclick();
        }
        else
        {
            // On a miss the bag stays where it was clicked but no longer follows the cursor,
            // because Unclick clears clicked.
            InvalidPlacement();
            Unclick();
        }

    }

    private void FillWaterBowl()
    {
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

        // Same flow as FillFoodBowl, using the "WaterBowl" and "filledWaterBowls" tags and the
        // full water sprite.
        if (hit.collider != null && hit.collider.gameObject.tag == "WaterBowl" && hit.collider.gameObject.layer == LayerMask.NameToLayer("Default"))
        {
            GameObject fillplace = hit.collider.gameObject;
            fillplace.GetComponent<MoveUnfilled>().enabled = false;

            StartCoroutine(PlayAnim(selectedItem, fillplace));

            fillplace.GetComponent<SpriteRenderer>().sprite = GlobalSpriteStorage.fullWaterBowl;
            fillplace.tag = "filledWaterBowls";//set flag to filledBowls

            GetCatsToCome();
            Unclick();
        }
        else
        {
            InvalidPlacement();
            Unclick();
        }
    }

    private void PlaceFoodBowl()
    {
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

        if (hit.collider != null)
        {
            Debug.Log(hit.collider.gameObject);
        }

        // A bowl can be dropped on empty space, on an object tagged "Screen", or on anything in
        // layer 10. Any other collider blocks the drop, and the bowl keeps following the cursor
        // because clicked stays true.
        if (hit.collider == null || hit.collider.gameObject.tag == "Screen" || hit.collider.gameObject.layer == 10)
        {
            // The collider has been off since LoadItem. Turning it back on lets later raycasts,
            // such as the one in FillFoodBowl, hit the placed bowl.
            selectedItem.GetComponent<BoxCollider2D>().enabled = true;
            selectedItem.GetComponent<MoveUnfilled>().enabled = true;
            // Dropping the reference leaves the bowl in the scene, so the next LoadItem's Destroy
            // does not remove it.
            selectedItem = null;
            Unclick();
            Debug.Log("test");
        }
        else
        {
            InvalidPlacement();
        }

    }

    private void PlaceWaterBowl()
    {
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

        if (hit.collider != null)
        {
            Debug.Log(hit.collider.gameObject);
        }
        // Same drop rules as PlaceFoodBowl.
        if (hit.collider == null || hit.collider.gameObject.tag == "Screen" || hit.collider.gameObject.layer == 10)
        {
            selectedItem.GetComponent<BoxCollider2D>().enabled = true;
            selectedItem.GetComponent<MoveUnfilled>().enabled = true;
            selectedItem = null;
            Unclick();
        }
        else
        {
            InvalidPlacement();
        }
    }

    /// <summary>
    /// Layer-filtered deletion. It destroys the hit object unless that object is on the Immortal,
    /// Obstacle, selected or UI layer, or on Contamination without the Pests tag; pests also add to
    /// the cleanliness score. If the outer test passes but the inner one fails, nothing happens and
    /// the trash can stays held.
    /// </summary>
    private void TrashItem()
    {
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        if (hit.collider != null && hit.collider.gameObject.layer != LayerMask.NameToLayer("Immortal") && hit.collider.gameObject.layer != LayerMask.NameToLayer("Obstacle"))

        {
            if (hit.collider.gameObject.layer != LayerMask.NameToLayer("selected") && hit.collider.gameObject.layer != LayerMask.NameToLayer("UI") && (hit.collider.gameObject.layer != LayerMask.NameToLayer("Contamination") || (hit.collider.gameObject.layer == LayerMask.NameToLayer("Contamination") && hit.collider.CompareTag("Pests"))))
            {
                Destroy(hit.collider.gameObject);
                if (hit.collider.CompareTag("Pests"))
                {
                    cleaninessBar.CleaningAddScore();
                }
                Destroy(selectedItem);
                Unclick();
            }
        }
        else
        {
            InvalidPlacement();
            Destroy(selectedItem);
            Unclick();
        }
    }

    /// <summary>
    /// Deletion through IDeletable. A null collider or a target without IDeletable throws, and the
    /// catch then shows the invalid text. Either way the trash can is destroyed and the hold is
    /// cleared, so each pick-up allows one attempt.
    /// </summary>
    private void TrashItem2()
    {
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

        try
        {
            hit.collider.gameObject.GetComponent<IDeletable>().DeleteSelf();
            IDeletable deletable = hit.collider.gameObject.GetComponent<IDeletable>();
            // Pests earn a cleanliness point unless the hit object is on the "selected" layer.
            if (hit.collider.CompareTag("Pests") && hit.collider.gameObject.layer != LayerMask.NameToLayer("selected"))
            {
                cleaninessBar.CleaningAddScore();
            }
            deletable.DeleteSelf();
            Destroy(selectedItem);
            Unclick();
        }
        catch
        {
            InvalidPlacement();
            Destroy(selectedItem);
            Unclick();
        }


    }

    /// <summary>
    /// SetParent keeps the world position, which also rescales the copy against its parent.
    /// localScale is then reset to one so the copy shows at the parent's scale.
    /// </summary>
    private void InvalidPlacement()
    {
        Debug.Log("invalid called");
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Input.mousePosition has z 0, so the world point sits at the camera's depth. Resetting z
        // to 0 puts the text in the 2D plane.
        mousePos = new Vector3(mousePos.x, mousePos.y, 0);

        GameObject instantiated = Instantiate(InvalidPlacementTxt, mousePos, Quaternion.identity);

        if (instantiated != null)
        {
            instantiated.transform.SetParent(GameObject.Find("Invalid Text Parent").transform);
            instantiated.transform.localScale = (Vector3.one);
            instantiated.SetActive(true);
        }
        else
        {
            Debug.Log("instantiaed is null");
        }
    }

    /// <summary>
    /// If id differs from check, the current selectedItem is destroyed and the matching prefab is
    /// spawned at the cursor with its collider off, so cursor raycasts hit what lies beneath it.
    /// Example: holding the food bag (check 0) and choosing id 2 destroys the bag, spawns a bowl
    /// and sets check to 2. Choosing the same id again changes nothing except itemId.
    /// </summary>
    public void LoadItem(int id)
    {
        Vector2 mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        itemId = id;
        if (check != itemId)
        {
            Destroy(selectedItem);
        }

        switch (id)
        {
            case 0:
                if (check != itemId)
                {
                    selectedItem = Instantiate(foodbag, mousePosition, Quaternion.identity);
                    selectedItem.GetComponent<BoxCollider2D>().enabled = false;
                    clicked = true;
                    check = 0;
                }
                break;
            case 1:
                if (check != itemId)
                {
                    selectedItem = Instantiate(waterbottle, mousePosition, Quaternion.identity);
                    selectedItem.GetComponent<BoxCollider2D>().enabled = false;
                    clicked = true;
                    check = 1;
                }
                break;
            case 2:
                if (check != itemId)
                {
                    selectedItem = Instantiate(bowl, mousePosition, Quaternion.identity);
                    selectedItem.GetComponent<BoxCollider2D>().enabled = false;
                    // Carried bowls also have MoveUnfilled off until PlaceFoodBowl or
                    // PlaceWaterBowl turns it on.
                    selectedItem.GetComponent<MoveUnfilled>().enabled = false;
                    clicked = true;
                    check = 2;

                }
                break;
            case 3:
                if (check != itemId)
                {
                    selectedItem = Instantiate(water, mousePosition, Quaternion.identity);
                    selectedItem.GetComponent<BoxCollider2D>().enabled = false;
                    selectedItem.GetComponent<MoveUnfilled>().enabled = false;
                    clicked = true;
                    check = 3;
                }
                break;
            case 4:
                if (check != itemId)
                {
                    selectedItem = Instantiate(trashcan, mousePosition, Quaternion.identity);
                    selectedItem.GetComponent<BoxCollider2D>().enabled = false;
                    clicked = true;
                    check = 4;
                }
                break;
        }
    }
    /// <summary>
    /// GetComponentsInChildren returns the parent itself and all descendants, hence the skip. A cat
    /// is re-routed only when it is neither eating nor drinking, and either has not secured a spot
    /// or holds one named StandInFoodBowl or StandInWaterBowl. Every child with CatMovement must
    /// also have HungerAndThirst, since hat is read without a null check.
    /// </summary>
    public void GetCatsToCome()
    {
        Transform[] allchildren = listOfCats.GetComponentsInChildren<Transform>();
        foreach (Transform child in allchildren)
        {
            // not include parent in child list
            if (child.gameObject != listOfCats)
            {
                CatMovement catmov = child.gameObject.GetComponent<CatMovement>();
                HungerAndThirst hat = child.gameObject.GetComponent<HungerAndThirst>();

                // move only if secured
                if (catmov != null)
                {
                    // The log reads the destination's name only when one is set.
                    if (catmov.destination != null)
                    {
                        Debug.Log(catmov.LocationSecured + " " + catmov.destination.gameObject.name);
                    }
                    if (hat.ConsumingFood == false && hat.ConsumingWater == false)
                    {
                        if (catmov.LocationSecured == false || ((catmov.LocationSecured == true && catmov.destination.gameObject.name == "StandInFoodBowl") || ((catmov.LocationSecured && catmov.destination.gameObject.name == "StandInWaterBowl"))))
                        {
                            catmov.ChooseDestination();
                        }
                    }

                }
            }

        }

    }
}
