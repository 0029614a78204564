using UnityEngine;
/// <summary>
/// Marker component for food objects; it has no behaviour of its own.
/// </summary>
public class IFood : MonoBehaviour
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
