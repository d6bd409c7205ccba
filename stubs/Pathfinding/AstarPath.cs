// Stand-in for the A* Pathfinding library (outside code): the scene's pathfinding component with
// its grid graphs, built by Scan from the scene's colliders, and nearest-node queries over them.
using Pathfinding;
using UnityEngine;

/// <summary>
/// The scene's pathfinding component: Awake makes it the active one; Scan builds its graphs.
/// </summary>
public class AstarPath : MonoBehaviour
{
    public static AstarPath active;

    public NavGraph[] graphs = new NavGraph[0];

    private void Awake()
    {
        active = this;
    }

    public void Scan()
    {
        int area = 0;
        foreach (NavGraph graph in graphs)
            area = graph.Scan(area);
    }

    public NNInfo GetNearest(Vector3 position)
    {
        return GetNearest(position, NNConstraint.None);
    }

    /// <summary>The nearest suitable node of all graphs.</summary>
    public NNInfo GetNearest(Vector3 position, NNConstraint constraint)
    {
        var best = new NNInfo();
        foreach (NavGraph graph in graphs)
        {
            NNInfo info = graph.GetNearest(position, constraint);
            if (info.node != null && (best.node == null
                || (info.node.position - position).sqrMagnitude < (best.node.position - position).sqrMagnitude))
                best = info;
        }
        return best;
    }
}
