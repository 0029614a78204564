using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement; //can transit using scene manage

/// <summary>
/// Applies the selected cleaning tool to whatever is clicked, matching tool id to object name and
/// layer.
/// </summary>
public class Cleaning : MonoBehaviour
{
    //bool to check if cleaning tool is actively selected 
    public bool CleaningToolSelected;
    public int ActiveToolID;
    public ToolBar toolbar;

    [SerializeField] private GameObject selectedObject; //selected object to change color to reflect tool is selected

    [SerializeField]
    public bool btnOff; //check if btn is off to be used for other scripts

    //serialize this field for the object with script 'CleanlinessBar'
    [SerializeField] private CleanlinessBar cleaningBar;

    // Update is called once per frame
    void Update()
    {
        // Check if a toolbar item has been clicked and selected
        if (toolbar.clicked && toolbar.selectedItem != null)
        {
            // Picking a normal toolbar item cancels any cleaning tool and restores its button
            // colour.
            CleaningToolSelected = false;

            // Check if there is a selected object to change its color
            if (selectedObject != null)
            {
                Image buttonImage = selectedObject.GetComponent<Image>();
                if (buttonImage != null)
                {
                    buttonImage.color = Color.white;

                    Debug.Log("white");

                    // Reset the tool selection
                    selectedObject = null;

                    // btnOff is active
                    btnOff = true;
                }
            }
        }

        // A click only cleans while a tool is armed; each successful use disarms it.
        if (Input.GetMouseButtonDown(0) && CleaningToolSelected)
        {
            CleanContamination();
        }
    }

    private void CleanContamination()
    {
        Debug.Log("trigger");
        {
            // Get the mouse click position in the 2D world space
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // Raycast to check if the click is on an object
            RaycastHit2D hit = Physics2D.Raycast(mousePos, Vector2.zero);

            // Check if anything was hit
            if (hit.collider != null)
            {
                SpriteRenderer bowlRenderer = hit.collider.gameObject.GetComponent<SpriteRenderer>();
                GameObject bowl = hit.collider.gameObject;

                string bowlName = hit.collider.gameObject.name;

                //Extra switch case to ensure the bowls cant be cleaned with the wrong tool
                if (ActiveToolID == 2 && bowlRenderer != null && bowlRenderer.sprite == GlobalSpriteStorage.halfEmptyWaterBowl && hit.collider.gameObject.layer != LayerMask.NameToLayer("selected"))
                {
                    // DrainCleaning hides the bowl for a second, so the sprite, layer and tag
                    // below are set while it is inactive and show when it reappears.
                    StartCoroutine(DrainCleaning(bowl)); //cleaning animation; 

                    //set the layer to detectable; and default tagss
                    bowl.layer = LayerMask.NameToLayer("Default");
                    bowlRenderer.sprite = GlobalSpriteStorage.emptyWaterBowl;
                    bowl.tag = "WaterBowl";
                    PestAttraction pests = bowl.GetComponent<PestAttraction>();

                    //check if correct bowl is cleaned, then change pests arrival to false
                    if (pests != null)
                    {
                        pests.pestArrival = false;
                    }

                    CleaningToolSelected = false;

                    // Change the color of the clicked button
                    Image buttonImage = selectedObject.GetComponent<Image>();
                    if (buttonImage != null)
                    {
                        buttonImage.color = Color.white;

                        Debug.Log("white");

                        // Reset the tool selection
                        selectedObject = null;
                        // 100 matches no tool case, so the next click needs a fresh tool choice.
                        ActiveToolID = 100;
                    }

                }

                // Only Contamination-layer objects are cleaned by tool id: 0 broom for food bowls,
                // 1 for poop, 2 drain for water bowls.
                if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Contamination"))
                {
                    switch (ActiveToolID)
                    {
                        case 0:

                            //only proceed if the hit object is a food bowl
                            if (bowlName.Contains("FoodBowl") && !hit.collider.CompareTag("Pests"))
                            {
                                StartCoroutine(BroomCleaning(bowl)); //cleaning animation                                                                           
                                bowl.layer = LayerMask.NameToLayer("Default");
                                bowlRenderer.sprite = GlobalSpriteStorage.emptyFoodBowl;
                                bowl.tag = "FoodBowl";
                                PestAttraction pests = bowl.GetComponent<PestAttraction>();
                                if (pests != null)
                                {
                                    pests.pestArrival = false;
                                }
                                cleaningBar.CleaningAddScore();
                            }

                            break;
                        case 1:
                            if (bowlName.Contains("Poop") && !hit.collider.CompareTag("Pests"))
                            {
                                StartCoroutine(PoopCleaning(bowl)); //cleaning animation    
                                // The poop is destroyed at once; the animation coroutine only uses
                                // its position, read before the destroy.
                                Destroy(hit.collider.gameObject);
                                cleaningBar.CleaningAddScore();
                            }

                            break;
                        case 2:

                            if (bowlName.Contains("WaterBowl") && !hit.collider.CompareTag("Pests"))
                            {
                                StartCoroutine(DrainCleaning(bowl)); //cleaning animation; 

                                //set the layer to detectable; and default tagss
                                bowl.layer = LayerMask.NameToLayer("Default");
                                bowlRenderer.sprite = GlobalSpriteStorage.emptyWaterBowl;
                                bowl.tag = "WaterBowl";
                                PestAttraction pests = bowl.GetComponent<PestAttraction>();

                                //check if correct bowl is cleaned, then change pests arrival to false
                                if (pests != null)
                                {
                                    pests.pestArrival = false;
                                }

                                cleaningBar.CleaningAddScore();
                            }

                            break;
                    }

                    // The tool is disarmed after any click on contamination, even if the tool did
                    // not match.
                    Debug.Log("Clicked on object with 'Contamination' layer");

                    CleaningToolSelected = false;

                    // Change the color of the clicked button
                    Image buttonImage = selectedObject.GetComponent<Image>();
                    if (buttonImage != null)
                    {
                        buttonImage.color = Color.white;

                        Debug.Log("white");

                        // Reset the tool selection
                        selectedObject = null;
                        ActiveToolID = 100;
                    }

                }
            }
        }
    }

    //functions for toolbar items

    public void CleaningToolActive(int id)
    {
        CleaningToolSelected = true;

        if (selectedObject != null)
        {
            Image buttonImage = selectedObject.GetComponent<Image>();
            if(buttonImage != null)
            {
                buttonImage.color = Color.white;
                Debug.Log("white");
            }
        }

        //Conditons for toggling the active tool
        if (id == ActiveToolID && !btnOff || id == 99 && !btnOff) //if the same 
        {
            CleaningToolSelected = false;
            btnOff = true;
        }
        
        else if (!CleaningToolSelected && id == ActiveToolID && btnOff == true && id != 99)
        {
            CleaningToolSelected = true;
            btnOff = false; //toggle false
        }
        ActiveToolID = id;

        if (CleaningToolSelected)
        {

            // Change color when clicked
            selectedObject = EventSystem.current.currentSelectedGameObject;
            Image buttonImage = selectedObject.GetComponent<Image>();
            if (buttonImage != null)
            {
                // Grey (0.5, 0.5, 0.5) marks the active tool.
                Color grey = new Color(0.5f, 0.5f, 0.5f);
                buttonImage.color = grey;
                btnOff = false;
            }

        }

        else if (selectedObject != null)
        {
            Image buttonImage = selectedObject.GetComponent<Image>();
            if (buttonImage != null)
            {
                buttonImage.color = Color.white;

                Debug.Log("white");

                // Reset the tool selection
                selectedObject = null;
            }
        }

    }

    //coket for cleaning animation

    public IEnumerator BroomCleaning(GameObject bowl)
    {
        // The broom appears half a unit above the bowl for one second.
        GameObject newBroom = Instantiate(GlobalSpriteStorage.Broom, bowl.transform.position + new Vector3(0, 1f / 2, 0), Quaternion.identity);

        yield return new WaitForSeconds(1f);
        Destroy(newBroom);


    }

    public IEnumerator PoopCleaning(GameObject poop)
    {
        GameObject newBroomPoop = Instantiate(GlobalSpriteStorage.BroomPoop, poop.transform.position, Quaternion.identity);

        yield return new WaitForSeconds(1f);
        Destroy(newBroomPoop);


    }

    public IEnumerator DrainCleaning(GameObject stagnentWater)
    {
        stagnentWater.SetActive(false);
        // The drain appears one unit above the bowl.
        Vector3 vect = new Vector3(stagnentWater.transform.position.x, stagnentWater.transform.position.y + 1, stagnentWater.transform.position.z);

        GameObject newDrain = Instantiate(GlobalSpriteStorage.Drain, vect, Quaternion.identity);
        yield return new WaitForSeconds(1f);
        Destroy(newDrain);
        stagnentWater.SetActive(true);
    }
}
