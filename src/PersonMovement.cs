using UnityEngine;

public class PersonMovement : MonoBehaviour
{
    // The person was bad at pathfinding so this is it.
    public Transform[] spawnLocations;
    public Transform currentSpawn;
    public Transform destination;
    public bool readyToMove = false; 
    public float speed = 3f;

    void Start()
    {
        RetrieveSpawnLocations();
        SetSpriteDirection();

    }

    // Update is called once per frame
    void FixedUpdate()
    {
        MoveToDestination();
    }
    void MoveToDestination(){
        if (readyToMove){
            // Time.deltaTime inside FixedUpdate is the fixed step, so speed is in units per
            // second.
            transform.position = Vector3.MoveTowards(transform.position, destination.position, speed * Time.deltaTime);
            // Check if the object has reached the destination
            if (Vector3.Distance(transform.position, destination.position) <= 0.2f)
            {
                Destroy(this.gameObject);
            }
        }
    }
    void SetSpriteDirection(){
        // Anyone who spawns right of x = 0 is flipped once, to face left for the walk across.
        if (destination != null && transform.position.x > 0){
            Vector3 reversal = transform.localScale;
            reversal.x *= -1f;
            transform.localScale = reversal;
        }
    }
    void RetrieveSpawnLocations(){
        // Destinations are the children of the object tagged PersonSpawn.
        Transform spawnLocationsParent = GameObject.FindGameObjectWithTag("PersonSpawn").transform;
        int randomPick;
        // Check if the parent is not null
        if (spawnLocationsParent != null)
        {
            // Initialize the array with the same size as the number of children
            spawnLocations = new Transform[spawnLocationsParent.childCount];

            // Loop through each child and get its position
            for (int i = 0; i < spawnLocationsParent.childCount; i++)
            {
                spawnLocations[i] = spawnLocationsParent.GetChild(i).gameObject.transform;
            }
        }
        else
        {
            Debug.LogError("Specified parent not found!");
        }
        // Random pick
        randomPick = Random.Range(0, spawnLocations.Length);
        destination = spawnLocations[randomPick];
        // Rerolls until the destination differs from the spawn point. This needs a child other
        // than currentSpawn, or it loops forever.
        while(destination == currentSpawn){
            randomPick = Random.Range(0, spawnLocations.Length);
            destination = spawnLocations[randomPick];
        }
        readyToMove = true;
    }

}
