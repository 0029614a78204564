using UnityEngine;

public class PedestrianMovement : MovementBase
{
    // Start is called before the first frame update
    protected override void Start()
    {
        base.Start();
        InitDestination();
    }

    // Update is called once per frame
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        DestroyIfAtDestination();
    }
    protected void InitDestination(){
        // Determine side peds start of people spawn
        Transform parentTransform = this.transform.parent;
        // Needs the parent to be named LeftSpawn or RightSpawn, with the opposite spawn as a
        // sibling. Otherwise destination stays null.
        if (parentTransform.name == "LeftSpawn")
        {
            destination = parentTransform.parent.Find("RightSpawn");
        }
        else if (parentTransform.name == "RightSpawn")
        {
            destination = parentTransform.parent.Find("LeftSpawn");
        }
        else
        {
            Debug.LogError("Parent name not found!");
        }
    }
}
