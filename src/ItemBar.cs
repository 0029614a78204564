using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ItemBar : MonoBehaviour
{
    //things that is spawned
    public GameObject bowl;
    public GameObject water;
    public GameObject waterbottle;
    public GameObject foodbag;

    //checking if we clicked on something
    public GameObject selectedObject;
    /// <summary>
    /// The UI button already handled, so a still-selected button doesn't spawn a second copy.
    /// </summary>
    public GameObject check;

    /// <summary>
    /// The world copy that follows the cursor, spawned from the UI button in selectedObject.
    /// </summary>
    public GameObject selectedItem;
    public string hold;
    public GameObject childObjects;
    public GameObject listOfCats;
    public bool placed = false;
    public bool clicked = false;

    public Destroy Destruction;
    // Start is called before the first frame update
    
    void Start()
    {

    }
    void Update(){
        // Get the position of the mouse on the screen (top left is 0x0, increase as you move down and to the right) in  screenToWorldPoint, which converts it into a position on the screen in a 2d rather than screen point.
        Vector2 raycastOrigin = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        //Shoots a ray to check if any objects is at this position.
        RaycastHit2D hit = Physics2D.Raycast(raycastOrigin, Vector2.zero);
        OnObjectClick(hit, raycastOrigin);
    } 
    //plays the animation when an item is placed
    public IEnumerator PlayAnim(GameObject selectedItem){
        // Lifts the item half a unit above the bowl while its pour animation plays.
        selectedItem.transform.position += Vector3.up/2;
        selectedItem.GetComponent<Animator>().SetBool("AnimActive", true);
        // The selection state is cleared only after the animation. Until then the held state stays
        // set, so no new item is picked up, and clicked keeps the item still and takes no click.
        clicked = true;
        yield return new WaitForSeconds(1.5f);
        selectedObject = null;
        Destroy(selectedItem);
        check = null;
        clicked = false;
    }
    public void OnObjectClick(RaycastHit2D hit, Vector2 raycastOrigin){
        if (selectedObject != null && !clicked){
            // While something is held, the spawned copy follows the cursor every frame.
            selectedItem.transform.position = raycastOrigin;
            if(Input.GetMouseButtonDown(0)){ //check for if there is something there to do the placement function
                Debug.Log("Clicking");
                // Food only lands on an object tagged FoodBowl, and water only on one tagged
                // WaterBowl.
                if(selectedObject.tag == "Food" && hit.collider != null && hit.collider.gameObject.tag == "FoodBowl"){
                    GameObject foodBowl = hit.collider.gameObject; //this makes it so that the selectedObject is the object we clicked on instead of the item bar
                    if (hit.collider.gameObject.tag == "FoodBowl"){ //we place it if the tag of the hit object is right
                        StartCoroutine(PlayAnim(selectedItem));
                        foodBowl.GetComponent<SpriteRenderer>().sprite = GlobalSpriteStorage.fullFoodBowl;
                        // Retagging marks the bowl as filled, so it no longer matches FoodBowl and
                        // can't be filled again.
                        foodBowl.tag = "filledFoodBowls";
                        GetCatsToCome();
                    }
                } else if(selectedObject.tag == "Water" && hit.collider != null && hit.collider.gameObject.tag == "WaterBowl"){
                    GameObject waterBowl = hit.collider.gameObject;
                    if (hit.collider.gameObject.tag == "WaterBowl"){
                        StartCoroutine(PlayAnim(selectedItem));
                        waterBowl.GetComponent<SpriteRenderer>().sprite = GlobalSpriteStorage.fullWaterBowl;
                        waterBowl.tag = "filledWaterBowls";
                        GetCatsToCome();
                    }
                } else if (selectedObject.tag == "CatBowlUI" || selectedObject.tag == "WaterBowlUI"){
                    selectedObject = null;
                    check = null;
                    clicked = false;
                }
            }
        } else {
            // With nothing held, the current UI selection decides which prefab to spawn.
            selectedObject = EventSystem.current.currentSelectedGameObject;
            if (selectedObject != null && selectedObject != check){ 
                if(selectedObject.tag == "WaterBowlUI"){ //checking if it is the water or food
                //creates the selected object not where we dragged to  calls a set active function
                    selectedItem = Instantiate(water, raycastOrigin, Quaternion.identity); 
                    check = EventSystem.current.currentSelectedGameObject;
                    clicked = false; //to check if clicked
                }
                else if (selectedObject.tag == "CatBowlUI")
                {
                    selectedItem = Instantiate(bowl, raycastOrigin, Quaternion.identity);
                    check = EventSystem.current.currentSelectedGameObject;
                    clicked = false;
                }
                else if(selectedObject.tag == "Food"){
                    selectedItem = Instantiate(foodbag, raycastOrigin, Quaternion.identity);
                    // The bag's collider is turned off so the cursor raycast hits the bowl under
                    // it, not the bag itself.
                    selectedItem.GetComponent<BoxCollider2D>().enabled = false;
                    check = EventSystem.current.currentSelectedGameObject;
                    clicked = false;
                }
                else if(selectedObject.tag == "Water"){
                    selectedItem = Instantiate(waterbottle, raycastOrigin, Quaternion.identity);
                    selectedItem.GetComponent<BoxCollider2D>().enabled = false;
                    check = EventSystem.current.currentSelectedGameObject;
                    clicked = false;
                }
                else{
                    // A selection with any other tag is not held, so the next step checks again.
                    selectedObject = null;
                }
            }
        }
    }

    private void GetCatsToCome(){
        // There's definetly a better way to do this, but listOfCats has only one child which contains all of the cats. 
        foreach (Transform child in listOfCats.GetComponentsInChildren<Transform>()){
            if (child.gameObject != listOfCats){
                CatMovement catMovementScript = child.gameObject.GetComponent<CatMovement>();
                HungerAndThirst hungerThirstScript = child.GetComponent<HungerAndThirst>();
                if (catMovementScript != null){
                    if (catMovementScript.destination != null){
                        Debug.Log(catMovementScript.LocationSecured + " " + catMovementScript.destination.gameObject.name);
                    }
                    if (!hungerThirstScript.ConsumingFood && !hungerThirstScript.ConsumingWater){
                        if (!catMovementScript.LocationSecured){
                            catMovementScript.ChooseDestination();
                        }
                        else if (catMovementScript.LocationSecured && catMovementScript.destination.gameObject.name == "StandInFoodBowl"){
                            catMovementScript.ChooseDestination();
                        }
                        else if (catMovementScript.LocationSecured && catMovementScript.destination.gameObject.name == "StandInWaterBowl"){
                            catMovementScript.ChooseDestination();
                        }
                    }
                }
            }
        }
    }
}
