/*
 * Scene-loading handlers for an end-of-level screen: each one sets Time.timeScale back to 1 before
 * loading the current, next or home scene by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameEndUI : MonoBehaviour
{
    /// <summary>
    /// Start overwrites this with the active scene's name, so any value set in the Inspector is
    /// replaced.
    /// </summary>
    public string currentLevel = "";
    public string nextLevel = "";
    public string homePage = "";

    // Start is called before the first frame update
    void Start()
    {
        // Get current scene name
        currentLevel = SceneManager.GetActiveScene().name;
    }
    public void Restart()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(currentLevel);
    }

    public void Continue()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(nextLevel);
    }

    public void Home()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(homePage);
    }
}
