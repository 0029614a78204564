/*
 * Once the cats are fed, a single sweep lowers the cleanliness score for each contaminated
 * collider. The cleanliness bar's fill is then turned into 0 to 3 stars. The best count is saved
 * under "Stars" plus level, and the win or lose screen is shown with time frozen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WinOrLose : MonoBehaviour
{
    // Which stars spawns depending on cleanliness bar
    public CatCountAndSpawner catCount;
    public CleanlinessBar cleaninessBar;
    public GameObject GameWinScreen;
    public GameObject GameLoseScreen;
    public GameObject stars;
    public Image cleaninessLevel;

    private int starsObtained;
    private const string StarsKey = "Stars";
    [SerializeField] private int level;
    /// <summary>
    /// Ensures the sweep and WinSequence start only once.
    /// </summary>
    private bool running;

    private void Start(){
 
    }
    private void Update() {
        if (catCount.catsHaveBeenFed && !running){
            running = true;
            // A radius of float.MaxValue covers the whole scene. The layer mask limits hits to
            // contamination, and each collider found lowers the score once.
            foreach (Collider2D collider in Physics2D.OverlapCircleAll(transform.position, float.MaxValue, cleaninessBar.contaminationLayer)){
                if (collider != null && cleaninessBar.IsObjectOnContaminationLayer(collider)){
                    cleaninessBar.ReduceScore();
                    cleaninessBar.everythingIsClean = false;
                    Debug.Log("dirty");
                }
            }
        StartCoroutine(WinSequence());}
    }
    public IEnumerator WinSequence(){
        // StartCoroutine runs synchronously up to the first yield. A clean finish therefore scores
        // in the same frame, and a dirty one waits 5 scaled seconds.
        if (!cleaninessBar.everythingIsClean){
            yield return new WaitForSeconds(5);
        }
        UpdateStars();
    }
    public void Lose(){
        Time.timeScale = 0;
        GameWinScreen.SetActive(false);
        GameLoseScreen.SetActive(true);
    }
    public void Win(){
        Time.timeScale = 0;
        GameWinScreen.SetActive(true);
    }
    
    private void UpdateStars(){
        float cleanlinessValue = cleaninessLevel.fillAmount;
        // GetComponentsInChildren also returns an Image on stars itself, so indices 0 to 2 must be
        // the star images.
        Image[] starElements = stars.GetComponentsInChildren<Image>();
        foreach (var star in starElements){
            star.color = Color.black;
        }
        // For example, a fill of 0.8 gives 2 stars. Below 0.5 no branch runs, so starsObtained
        // stays 0 and Lose follows.
        if(cleanlinessValue >= 0.5f && cleanlinessValue < 0.75f){
            starElements[0].color = Color.white;
            starsObtained = 1;
        }
        else if (cleanlinessValue >= 0.75f && cleanlinessValue < 1f)
        {
            starElements[0].color = Color.white;
            starElements[1].color = Color.white;
            starsObtained = 2;
        }
        else if (cleanlinessValue >= 1f)
        {
            starElements[0].color = Color.white;
            starElements[1].color = Color.white;
            starElements[2].color = Color.white;
            starsObtained = 3;
        }
        // For example, a previous best of 3 with 1 now keeps 3 saved.
        int previousBest = PlayerPrefs.GetInt(StarsKey + level.ToString(),0);
            // Keeps the best count under the same key format that LevelManagerAndTutorial reads
            // to unlock levels.
            PlayerPrefs.SetInt(StarsKey + level.ToString(), Mathf.Max(previousBest, starsObtained));
        // Lose also hides the win screen before showing the lose screen.
        if (starsObtained <= 0){
            Debug.Log("os");
            Lose();
        }
        else{
            Win();
        }
    }
}
