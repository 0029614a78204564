using UnityEngine;

/// <summary>
/// Marker component for water objects; it has no behaviour of its own.
/// </summary>
public class IWater : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
