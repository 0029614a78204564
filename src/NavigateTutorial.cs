using UnityEngine;
using UnityEngine.UI;

public class NavigateTutorial : MonoBehaviour
{
    [Header("Visual tutorial")]
    public Sprite[] TutorialImages; //Sprites of commands
    public Image TutorialDisplay; // the image to change to diff sprites

    [Header("Navigation")]
    public GameObject BackButton; // first backbutton
    [Header("Navigation")]
    public GameObject NextButton; // first nextbutton

    private int index;
    private int maxIndex;
    // Start is called before the first frame update
    void Start()
    {
        index = 0;
        // With 4 images, the valid indices run from 0 to 3, and Next stops at 3.
        maxIndex = TutorialImages.Length - 1;
    }

    // Update is called once per frame
    void Update()
    {
       // Checking if buttons should be enabled or disabled

        if (index == 0)
        {
            // Disable Back
            BackButton.SetActive(false);
        }
        else
        {
            //enable back
            BackButton.SetActive(true);
        }

        // The buttons are shown or hidden every frame from index, so they always match the current
        // page.
        if (index == maxIndex) 
        {
            // disable next
            NextButton.SetActive(false);
        }
        else
        {
            NextButton.SetActive(true);
        }

    }

    /******
    For the tutorial images
    *******/
    // backwards
    public void Back()
    {
        // Guards keep index in range even if a hidden button is still clicked.
        if (index == 0)
        {
            return;
        }

        index--;
        TutorialDisplay.sprite = TutorialImages[index];
    }

    // forwards
    public void Next()
    {
        if (index == maxIndex)
        {
            return;
        }

        index++;
        TutorialDisplay.sprite = TutorialImages[index];
    }
}
