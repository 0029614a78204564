using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

//Script for handling the cleanliness bar and score system

public class CleanlinessBar : MonoBehaviour
{
    /// <summary>
    /// contaminationLayer is the mask used both to find contaminated objects and to test their
    /// layer.
    /// </summary>
    public LayerMask contaminationLayer;
    public Image cleanlinessImage;
    public float reductionAmount = 0.1f; //the speed that the cleanlinessbar depletes at
    public float recoveryAmount = 0.1f; //the speed that the cleanliness bar replenishes

    //Possibly making a list to store the objects seen and changing them
    public List<Collider2D> processedObjects = new List<Collider2D>();
    
    public bool everythingIsClean;

    public int Score; //score
    public TextMeshProUGUI ScoreCount;
    public int ScoreIncreaseRate;
    public int modifier;

    void Start()
    {
        if (cleanlinessImage == null)
        {
            Debug.LogError("CleanlinessBar script requires an Image component.");
            return;
        }
    }

    void Update()
    {
        FindContamination();

        if (cleanlinessImage.fillAmount < 1)
        {
            everythingIsClean = false;
        }

        else
        {
            everythingIsClean = true;
        }

        // The shown text steps toward Score by ScoreIncreaseRate each frame; the text must always
        // parse as an int.
        if (int.Parse(ScoreCount.text) < Score || int.Parse(ScoreCount.text) > Score)
        {
            UpdateScore();
        }

    }

    void FindContamination() //find contaminated objects
    {
        
        // A float.MaxValue radius makes this a scene-wide search of the contamination layer.
        Collider2D[] objectsInRange = Physics2D.OverlapCircleAll(transform.position, float.MaxValue, contaminationLayer);

        foreach (Collider2D obj in objectsInRange)
        {
            // Each contaminated collider costs score once; it is dropped from the list when it
            // leaves the layer, so it would cost again if recontaminated.
            if (obj != null && !processedObjects.Contains(obj))
            {
                processedObjects.Add(obj); // Add the object to the processed list

                // Check if the object is on the contamination layer
                if (IsObjectOnContaminationLayer(obj))
                {
                    ReduceScore();
                }
            }
        }

        // Remove objects that are no longer on the "Contamination" layer from the list
        for (int i = processedObjects.Count - 1; i >= 0; i--)
        {
            if (processedObjects[i] == null || !IsObjectOnContaminationLayer(processedObjects[i]))
            {
                processedObjects.RemoveAt(i);
            }
        }

    }

    void UpdateScore() //update the score based on clean vs contaminated
    {
        //Add to the score real time
        if (int.Parse(ScoreCount.text) < Score)
        {
            // A step stops at Score, so the displayed score settles on it even when Score is not a
            // multiple of ScoreIncreaseRate away.
            ScoreCount.text = Mathf.Min(int.Parse(ScoreCount.text) + ScoreIncreaseRate, Score).ToString("0");
        }

        //Remove some score points over time
        else
        {
            ScoreCount.text = Mathf.Max(int.Parse(ScoreCount.text) - ScoreIncreaseRate, Score).ToString("0");
        }


    }

    public void ReduceScore() //reduce score when making mistakes or not cleaning
    {
        //Decreases the cleanliness bar each time a contaminated object is found

        cleanlinessImage.fillAmount = Mathf.Max(0f, cleanlinessImage.fillAmount - reductionAmount); //Decrease the fill amount, but maintain it above 0
        // With modifier 0 each penalty is 100; with modifier 30 it is 70.
        Score -= 100 - modifier;
        
    }

    public void AddScore() //add score when cleaning
    {

        //Increase the cleanliness bar(score bar only adds if the cleanliness bar is above 0
        Score += 200;

        // The bar only refills while the score is non-negative; the score rises either way.
        if (Score >= 0)
        {

            Debug.Log("gg");
            cleanlinessImage.fillAmount = Mathf.Min(1f, cleanlinessImage.fillAmount + recoveryAmount); //increase the fill amoutn, and maintain it below 1

            Debug.Log("test");
        }
    }

    public void CleaningAddScore()
    {
        //Increase the cleanliness bar(score bar only adds if the cleanliness bar is above 0
        Score += 100;

        if (Score >= 0)
        {
            cleanlinessImage.fillAmount = Mathf.Min(1f, cleanlinessImage.fillAmount + recoveryAmount); //increase the fill amoutn, and maintain it below 1
        }
    }

    public bool IsObjectOnContaminationLayer(Collider2D obj) //check if in contamination layer
    {
        // Tests the object's layer bit in the mask; layer 8 checks bit value 256.
        return (contaminationLayer.value & (1 << obj.gameObject.layer)) != 0;
    }


}
