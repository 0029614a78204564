using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class OnClickOrder : MonoBehaviour
{
    public ItemBar itemBar;
    public Switch switchs;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void ClickOrder(){
        // Forwards the button press to Switch, which decides between dropping and placing.
        switchs.OnObjectClick();
    }
}
