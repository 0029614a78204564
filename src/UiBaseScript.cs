/*
 * On Start, caches the WinOrLose component of the object named "EventManager"; overrides must call
 * base.Start().
 */
using UnityEngine;

public class UiBaseScript : MonoBehaviour
{
    public GameObject eventManager;
    public WinOrLose winOrLose;

    protected virtual void Start()
    {
        eventManager = GameObject.Find("EventManager");
        winOrLose = eventManager.GetComponent<WinOrLose>();
    }
}
