/*
 * Pick-up and put-down hooks that return without doing anything.
 */
using UnityEngine;

public class IMoveable : MonoBehaviour
{
    public void PickedUpByPlayer()
    {
        return;
    }

    public void PlacedDownByPlayer()
    {
        return;
    }
}
