/*
 * Each frame checks whether a cat has chosen this object and its contamination time has passed,
 * and if so runs its contamination step.
 */
using UnityEngine;

public class IContaminatable : MonoBehaviour
{
    private float contaminationTimer;
    private bool chosenByCat = false;

    private void Update()
    {
        if (UntouchedForTooLong())
        {
            GetContaminated();
        }
    }

    private bool UntouchedForTooLong()
    {
        if (chosenByCat && Time.time >= contaminationTimer)
        {
            return true;
        }
        return false;
    }

    private void GetContaminated()
    {
    }
}
