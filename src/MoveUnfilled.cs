using UnityEngine;

public class MoveUnfilled : MonoBehaviour
{
    // Start is called before the first frame update
    public ToolBar toolBar;
    public int id;
    void Start()
    {
        // Needs an object named Toolbar with a ToolBar component.
        toolBar = GameObject.Find("Toolbar").GetComponent<ToolBar>();
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint( Input.mousePosition ),Vector2.zero);
        if (hit.collider != null && hit.collider.gameObject == gameObject && Input.GetMouseButtonDown(0)){// for clicking on it
            MovingItem();
        }
    }
    void MovingItem(){
        // An item is picked up only when the toolbar is empty and not mid-click, so only one item
        // is carried at a time.
        if (toolBar.selectedItem == null && !toolBar.clicked){ // for picky upy movement
            toolBar.selectedItem = gameObject;
            toolBar.clicked = true;
            toolBar.itemId = id;
            // Turning off the collider lets later raycasts reach what is under the item. Disabling
            // the script stops it from being picked up again.
            toolBar.selectedItem.GetComponent<BoxCollider2D>().enabled = false;
            this.enabled = false;
        }
    }
}
