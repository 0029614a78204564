// Small working replacement of the A* pathfinding package's types that the game calls (namespace
// Pathfinding). Own code, written from what the scripts use; not the package itself.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public class GraphNode
    {
        internal int x;
        internal int z;
        internal int area;
        internal bool walkable;
        internal Vector3 position;
        internal GraphNode previous;
    }

    public struct NNInfo
    {
        public GraphNode node;
    }

    public class NNConstraint
    {
        public bool constrainWalkability = true;

        // A new constraint each time.
        public static NNConstraint Default
        {
            get { return new NNConstraint(); }
        }
    }

    public static class PathUtilities
    {
        // Both nodes walkable and in one connected area.
        public static bool IsPathPossible(GraphNode a, GraphNode b)
        {
            return a != null && b != null && a.walkable && b.walkable && a.area == b.area;
        }
    }

    public class AIDestinationSetter : MonoBehaviour
    {
        public Transform target;
    }

    // Each fixed step, with a target, follows a path over walkable nodes at maxSpeed and ends
    // exactly on the target's position. It does not rotate the object.
    public class AIPath : MonoBehaviour
    {
        public float maxSpeed = 3;
        AIDestinationSetter setter;

        public Vector3 desiredVelocity { get; private set; }

        void FixedUpdate()
        {
            desiredVelocity = Vector3.zero;
            setter = setter ? setter : GetComponent<AIDestinationSetter>();
            Transform target = setter ? setter.target : null;
            if (target == null || AstarPath.active == null || Time.deltaTime <= 0)
            {
                return;
            }
            List<Vector3> path = AstarPath.active.FindPath(transform.position, target.position);
            Vector3 start = transform.position;
            Vector3 position = start;
            float step = maxSpeed * Time.deltaTime;
            for (int i = 0; path != null && i < path.Count && step > 0; i++)
            {
                float distance = Vector3.Distance(position, path[i]);
                position = distance > step ? Vector3.MoveTowards(position, path[i], step) : path[i];
                step -= distance;
            }
            transform.position = position;
            desiredVelocity = (position - start) / Time.deltaTime;
        }
    }
}
