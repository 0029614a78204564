using UnityEngine;
using UnityEngine.EventSystems;

public class Destroy : MonoBehaviour
{
    public GameObject selectedItem;
    public ToolBar toolBar;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    
    }
    /// <summary>
    /// Destroys whatever the toolbar is holding and frees the toolbar for the next pickup.
    /// </summary>
    public void OnObjectClick(){
        Destroy(toolBar.selectedItem);
        toolBar.clicked = false;
        toolBar.check = -1;
    }
}
