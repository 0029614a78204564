/*
 * Toggles between two toolbars by flipping Swapped and the animator's "Swap" bool; the tutorial in
 * CleaningLevel reads Swapped to decide when to advance.
 */
using UnityEngine;

public class ExtraCleaningTools : MonoBehaviour
{
    public bool Swapped;
    public Animator toolbarAnim;
    public ToolBar toolbar;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SwapBars()
    {
        if(!Swapped)
        {
               toolbarAnim.SetBool("Swap", true);
               Swapped = true;
               // Only on swapping to the extra bar: drops any held item and clears the toolbar's
               // selection state.
               Destroy(toolbar.selectedItem);
               toolbar.check = -1;
               toolbar.clicked = false;
        }
        
        else if(Swapped)
        {
                toolbarAnim.SetBool("Swap", false);
                Swapped = false;
        }
    }
}
