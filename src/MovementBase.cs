using UnityEngine;
using Pathfinding;

/// <summary>
/// Shared base for A*-driven walkers. Subclasses set destination, and each physics step passes it
/// to the destination setter.
/// </summary>
public class MovementBase : MonoBehaviour
{
    protected Transform[] spawnLocations;
    protected Transform currentSpawn;
    protected Transform destination;
    protected Transform exit;

    // reference for AIPath script components
    protected AIPath aiPath;
    protected AIDestinationSetter destinationSetter;
    // Start is called before the first frame update
    protected virtual void Start()
    {
        aiPath = GetComponent<AIPath>();
        destinationSetter = GetComponent<AIDestinationSetter>();
    }

    // Update is called once per frame
    protected virtual void FixedUpdate()
    {
        SetDestination();
        UpdateSpriteDirection();
    }
    protected void UpdateSpriteDirection()
    {  // Change sprite flip depending on velocity
        if (destination != null){
            // The 0.01 dead zone keeps the last facing when the agent is nearly still, so the
            // sprite doesn't flicker.
            if (aiPath.desiredVelocity.x >= 0.01f)
            {
                // When the desired velocity is positive, the character is being told to move towards the right, thus flipping direction.
                SpriteFacingRight();
            }
            else if (aiPath.desiredVelocity.x <= -0.01f)
            {
                // When the desired velocity is negative, the character is being told to move towards the left, thus flipping direction.
                SpriteFacingLeft();
            }
        }
    }
    protected void SpriteFacingLeft(){
        Vector3 localScale = transform.localScale;
        // Only the sign of scale.x changes, so any scaling of the prefab is kept.
        localScale.x = Mathf.Abs(localScale.x) * -1;
        transform.localScale = localScale;
    }
    protected void SpriteFacingRight(){
        Vector3 localScale = transform.localScale;
        localScale.x = Mathf.Abs(localScale.x);
        transform.localScale = localScale;
    }
    protected void SetDestination(){
        destinationSetter.target = destination;
    }
    protected void DestroyIfAtDestination(){
        // Needs destination to be set. Within 0.1 units counts as arrived.
        if (Vector3.Distance(transform.position, destination.position) <= 0.1f)
        {
            Destroy(this.gameObject);
        }
    }
}
