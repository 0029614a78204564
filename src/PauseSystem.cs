/*
 * Abstract base for pause-aware components: a check for open menus in a shared list, plus direct
 * Time.timeScale pause and unpause.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class PauseSystem : MonoBehaviour
{
    public List<GameObject> listofActiveMenus;

    public bool MenusAlreadyActive()
    {

        if (listofActiveMenus.Count > 0)
        {
            return true;
        }
        return false;
    }

    public void PauseGame()
    {
        Time.timeScale = 0;
    }

    public void UnpauseGame()
    {
        Time.timeScale = 1;
    }

}
