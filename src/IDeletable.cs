/*
 * Lets other code destroy the game object this component sits on.
 */
using UnityEngine;

public class IDeletable : MonoBehaviour
{
    public void DeleteSelf()
    {
        Destroy(gameObject);
    }
}
