using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class Switch : MonoBehaviour
{
    public ItemBar itemBar;
    public GameObject holder;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }
    public void OnObjectClick()
    {
        holder = EventSystem.current.currentSelectedGameObject;
        // Clicking a different button drops the held item. Clicking the same button is handled as
        // a placement click at the cursor.
        if (holder != itemBar.check){ //checks if youre clicking on something new
            itemBar.selectedObject = null;
            itemBar.check = null;
            Debug.Log(itemBar.selectedItem + "SWITCH");
            Destroy(itemBar.selectedItem);
        }else{ 
            Debug.Log("SWITCHELSE");
            Vector2 raycastOrigin = Camera.main.ScreenToWorldPoint(Input.mousePosition); //Get the position of the mouse on the screen (top left is 0x0, increase as you move down and to the right) in screenToWorldPoint, which converts it into a position on the screen in a 2d rather than screen point.
            RaycastHit2D hit = Physics2D.Raycast(raycastOrigin, Vector2.zero); //Shoots a ray to check if any objects is at this position.
            itemBar.OnObjectClick(hit, raycastOrigin);
        }
    }
}
