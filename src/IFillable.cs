/*
 * Base component with an overridable, empty method for filling a bowl.
 */
using UnityEngine;

public class IFillable : MonoBehaviour
{
    public virtual void FillThisBowl()
    {
    }
}
