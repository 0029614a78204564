/*
 * Escape-key pause menu: each press flips a local paused flag, shows or hides the menu object to
 * match, and sets Time.timeScale to 0 or 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class PauseMenu : PauseSystem
{

    public GameObject pauseMenu;

    /// <summary>
    /// Starts false, so the first Escape press pauses.
    /// </summary>
    bool isPaused;


    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Toggle();
        }

    }

    public void Toggle()
    {
        isPaused = !isPaused;
        pauseMenu.SetActive(isPaused);
        Time.timeScale = isPaused ? 0f : 1f;
    }

    public void ExitGame()
    {
        Debug.Log("Game quit");
        Application.Quit();

    }

    public void ReturnToMain()
    {
        // Time.timeScale is global and persists across scene loads, so it is set back to 1 before
        // loading.
        Time.timeScale = 1f;
        SceneManager.LoadScene("MainMenu");
    }

    public void RetryGame()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);

    }

}
