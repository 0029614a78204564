using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PestLevel : MonoBehaviour
{
    // Start is called before the first frame update
    [SerializeField] private GameObject[] tutorialPrompts;
    /// <summary>
    /// Each button is enabled as its tutorial step is reached. GameResume enables all of them.
    /// </summary>
    [SerializeField] private Button[] buttons; //index 0 = drain, 1 = plunger
    [SerializeField] private ToolBar toolBar;
    [SerializeField] private GameObject[] clickableSpace;
    [SerializeField] private ExtraCleaningTools extraCleaningTools;
    [SerializeField] private CatCountAndSpawner catSpawner;
    [SerializeField] private Clock clock;
    int starsObtained;
    const string StarsKey = "Stars";
    [SerializeField] private GameObject skipTutorial;
    private void Start() {
        // Check if 2 stars obtained. If not, proceed with tutorial shenanigians
        starsObtained = PlayerPrefs.GetInt(StarsKey + 3.ToString(), 0);
        if (starsObtained < 2){
            StartCoroutine(StartTutorial());
        }
        else{
            skipTutorial.SetActive(true);
        }
        // Here there are 3 tutorials. 2nd bit reduces cleaned overall.
        // Third bit teaches plunging (where the 2nd bit doesnt invovle plunging).
    }
    // Update is called once per frame
    void Update()
    {
        // Start of drain. Checks when the regular plunger is swapped with a different one
        if (tutorialPrompts[1].activeSelf && extraCleaningTools.Swapped){
            // Prompt 1 moves to prompt 2 once a tool swap is seen. Each step hides its own prompt,
            // so each condition fires only once.
            TrashContaminated();
        }
        // Using specialized plunger tutorial stuff 
        if (tutorialPrompts[2].activeSelf && GameObject.FindGameObjectsWithTag("Pests").Length == 0){
            // Prompt 2 ends when no object tagged Pests is left.
            TutorialOver();
        }
    }
    private IEnumerator StartTutorial(){
        // Gives the player five seconds in the level before the first prompt.
        yield return new WaitForSeconds(5);
        tutorialPrompts[0].SetActive(true);
    }
    public void ProceedToCleaning(){
        tutorialPrompts[0].SetActive(false);
        buttons[0].interactable = true;
        tutorialPrompts[1].SetActive(true);
    }
    public void TrashContaminated(){
        tutorialPrompts[1].SetActive(false);
        buttons[1].interactable = true;
        tutorialPrompts[2].SetActive(true);
    }
    // All tutorial related stuff is over here
    public void TutorialOver(){
        tutorialPrompts[2].SetActive(false);
        // Prompt 3 stays up until GameResume is called.
        tutorialPrompts[3].SetActive(true);
    }
    public void GameResume(){
        tutorialPrompts[3].SetActive(false);
        for (int i = 0; i < buttons.Length; i++){
            buttons[i].interactable = true;
        }
        // The spawner and clock start only here, so the level doesn't run during the tutorial.
        catSpawner.enabled = true;
        clock.enabled = true;
    }
    // Call this immediately upon entering lvl
    public void SkipTutorial(int check){
        // 0 skips straight to play and 1 replays the tutorial. Other values do nothing.
        switch(check){
            case 0:
                GameResume();
                break;
            case 1:
                StartCoroutine(StartTutorial());
                break;
        }
    }
}
