/*
 * Every interval seconds, spawns a person at a random spawn location until MaxPeopleSpawned is
 * reached. It parents the person to that location and tells PersonMovement which spawn it came
 * from.
 */
using UnityEngine;

public class PeopleSpawner : MonoBehaviour
{
    
    public float interval;
    private float timer;
    public Transform[] spawnLocations;
    public GameObject person;
    public float MaxPeopleSpawned = 1f;
    float CurrentPeopleSpawned = 0;

    void Update()
    {
        timer +=Time.deltaTime;
        // The count is a float compared against MaxPeopleSpawned; the default of 1 spawns exactly
        // one person.
        if (timer >= interval && CurrentPeopleSpawned < MaxPeopleSpawned){
            timer = 0f;
            int randomSpawnLocation = Random.Range(0, spawnLocations.Length);
            Transform spawnLocation = spawnLocations[randomSpawnLocation];
            GameObject spawnedPerson = Instantiate(person, spawnLocation.position, Quaternion.identity);
            // Set the parent of the spawned object
            spawnedPerson.transform.parent = spawnLocation.transform;
            // Start runs after Instantiate returns, so PersonMovement sees this value when it
            // rerolls any destination equal to its spawn.
            spawnedPerson.GetComponent<PersonMovement>().currentSpawn = spawnLocation;
            CurrentPeopleSpawned++;
        }
    }
}
