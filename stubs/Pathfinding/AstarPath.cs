// Small working replacement of the A* pathfinding package the game calls: a grid of walkable
// cells. Own code, written from what the scripts use; not the package itself.
using System;
using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    [Header("Grid")]
    public Vector3 center;
    public int width = 20;
    public int depth = 12;
    public float nodeSize = 1;
    GraphNode[] nodes = new GraphNode[0];

    void Awake()
    {
        active = this;
        Scan();
    }

    // A node is unwalkable where an enabled Obstacle-layer collider covers it; connected walkable
    // nodes share an area number.
    public void Scan()
    {
        int obstacles = LayerMask.GetMask("Obstacle");
        nodes = new GraphNode[width * depth];
        for (int z = 0; z < depth; z++)
        {
            for (int x = 0; x < width; x++)
            {
                Vector3 position = center + new Vector3((x - width / 2f + 0.5f) * nodeSize, (z - depth / 2f + 0.5f) * nodeSize, 0);
                nodes[z * width + x] = new GraphNode { x = x, z = z, position = position, walkable = Physics2D.OverlapCircleAll(position, 0, obstacles).Length == 0 };
            }
        }
        int area = 0;
        foreach (GraphNode node in nodes.Where(n => n.walkable))
        {
            if (node.area == 0)
            {
                area++;
                Search(node, null, n => n.area = area);
            }
        }
    }

    public NNInfo GetNearest(Vector3 position, NNConstraint constraint)
    {
        int x = Math.Clamp((int)Math.Floor((position.x - center.x) / nodeSize + width / 2f), 0, width - 1);
        int z = Math.Clamp((int)Math.Floor((position.y - center.y) / nodeSize + depth / 2f), 0, depth - 1);
        GraphNode node = nodes.Length == 0 ? null : nodes[z * width + x];
        if (node != null && constraint.constrainWalkability && !node.walkable)
        {
            node = nodes.Where(n => n.walkable).OrderBy(n => Vector2.Distance(n.position, position)).FirstOrDefault();
        }
        return new NNInfo { node = node };
    }

    // The waypoints from the node nearest the start to the goal itself, or null with no path.
    internal List<Vector3> FindPath(Vector3 start, Vector3 goal)
    {
        GraphNode from = GetNearest(start, NNConstraint.Default).node;
        GraphNode to = GetNearest(goal, NNConstraint.Default).node;
        if (!PathUtilities.IsPathPossible(from, to))
        {
            return null;
        }
        Search(from, to, n => { });
        List<Vector3> path = new List<Vector3> { goal };
        for (GraphNode node = to.previous; node != null && node != from; node = node.previous)
        {
            path.Insert(0, node.position);
        }
        return path;
    }

    // Breadth first over the four neighbours, each node noting the one it was reached from.
    void Search(GraphNode start, GraphNode goal, Action<GraphNode> visit)
    {
        foreach (GraphNode node in nodes)
        {
            node.previous = null;
        }
        HashSet<GraphNode> seen = new HashSet<GraphNode> { start };
        Queue<GraphNode> queue = new Queue<GraphNode>();
        queue.Enqueue(start);
        while (queue.Count > 0 && !seen.Contains(goal))
        {
            GraphNode node = queue.Dequeue();
            visit(node);
            foreach ((int dx, int dz) in new[] { (1, 0), (-1, 0), (0, 1), (0, -1) })
            {
                int x = node.x + dx;
                int z = node.z + dz;
                if (x >= 0 && x < width && z >= 0 && z < depth && nodes[z * width + x].walkable && seen.Add(nodes[z * width + x]))
                {
                    nodes[z * width + x].previous = node;
                    queue.Enqueue(nodes[z * width + x]);
                }
            }
        }
    }
}
