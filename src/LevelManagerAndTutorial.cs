/*
 * Runs the level flow for a scene. Start sets the time scale, and ToggleTutorial shows or hides
 * the tutorial panel while pausing through the inherited PauseSystem. ToGameLevel loads a scene
 * only when the star count saved under "Stars" plus the level ID passes the gate. WinOrLose writes
 * those counts, and the remaining methods are button handlers for menu, retry, quit and UI
 * toggling.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManagerAndTutorial : PauseSystem
{
    /******
    This is for level management and tutorial
    *******/
    public bool TutorialActive;
    public bool isTutorialLevel;
 
    public GameObject Tutorial;
    [SerializeField] private GameObject cannotProgress;
    private GameObject pauseMenu;

    private void Start()
    {
        // Time.timeScale is global and survives scene loads, so non-tutorial levels reset it to 1
        // explicitly. Tutorial levels start with it at 0.
        if (isTutorialLevel == true){
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
        // GameObject.Find returns only active objects, so the pause menu must be active when Start
        // runs. Otherwise pauseMenu stays null.
        pauseMenu = GameObject.Find("/HUD Prefab/HUD/PauseMenu");
        if (pauseMenu == null){
            Debug.Log("No pauseMenu found");
        }
    }
    public void ToggleTutorial(){
        // Opening the tutorial pauses the game and adds this object to the inherited active-menu
        // list. Closing it only unpauses.
        TutorialActive = !TutorialActive;
        Tutorial.SetActive(TutorialActive);
        if (TutorialActive){
            PauseGame();
            listofActiveMenus.Add(gameObject);
        }
        else 
        {
            UnpauseGame();
        }
    }
    public void EnablePauseMenu(){
        EnableObj(pauseMenu);
        PauseGame();
    }
    /// <summary>
    /// Both flags are set: enabled switches the component on, and interactable governs clicks and
    /// the disabled look.
    /// </summary>
    public void EnableBtn(Button btn){
        btn.enabled = true;
        btn.interactable = true;
    }
    public void DisableBtn(Button btn){
        btn.enabled = false;
        btn.interactable = false;
    }
    public void DisableObj(GameObject obj){
        obj.SetActive(false);
    }
    public void EnableObj(GameObject obj){
        obj.SetActive(true);
    }
    public void ToGameLevel(int levelID){
        Debug.Log("Button Pressed");
        if (checkNumberOfStarsForNextLevel(levelID))
        {
            // Restores time first, because this is called from paused menus and a frozen timescale
            // would carry into the loaded scene. A locked level leaves time as it was.
            Time.timeScale = 1f;
            switch(levelID){
                case 0:
                    SceneManager.LoadScene("TutorialLvl");
                    break;
                case 1:
                    SceneManager.LoadScene("CleaningLvl");
                    break;
                case 2:
                    SceneManager.LoadScene("PestLvl");
                    break;
                case 3:
                    SceneManager.LoadScene("PedestrianMain");
                    break;
                case 4:
                    SceneManager.LoadScene("EndlessLevel");
                    break;
                default:
                    Debug.LogError("Unknown level ID: " + levelID);
                    break;
            }
        }
        else
        {
            cannotProgress.SetActive(true);
        }
       
    }
    
    /// <summary>
    /// Reads the saved stars for the requested level ID itself, defaulting to 0 when nothing is
    /// saved.
    /// </summary>
    private bool checkNumberOfStarsForNextLevel(int levelID)
    {

         // Load saved star count for the current level
        int currentStars = PlayerPrefs.GetInt("Stars" + levelID.ToString(), 0);
        Debug.Log("Total stars earned: " + currentStars);
        // Level 0 is always allowed, whatever is saved.
        if (levelID == 0)
        {
            return true;
        }
        // For example, ToGameLevel(2) with "Stars2" at 1 returns false and shows cannotProgress,
        // while a value of 2 or 3 loads PestLvl.
        if (currentStars >= 2)
        {
            return true;
        }
            return false;
    }
    /// <summary>
    /// The scene's build index is passed straight in as the level ID, so the build-settings order
    /// decides which case runs.
    /// </summary>
    public void NextLevel(){
        Scene currentScene = SceneManager.GetActiveScene();
        int indexOfScene = currentScene.buildIndex;
        ToGameLevel(indexOfScene); 
    }
    public void Quit(){
        Application.Quit();
    }
    public void Retry(){
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public void BackToMenu(){
        // Resets time because the menus that call this may have paused the game.
        Time.timeScale = 1f;
        SceneManager.LoadScene("MainMenu");
    
    }

}
