// Stand-in for A* Pathfinding Project (Pathfinding, Pathfinding.RVO): no navigation graph; a path is
// the straight line from start to end, handed to the callback at once. Written from its callers in src/.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public class Path
    {
        public bool error;
        public List<Vector3> vectorPath = new List<Vector3>();
    }

    public class ABPath : Path
    {
    }

    public class Seeker : MonoBehaviour
    {
        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
        {
            ABPath p = new ABPath();
            p.vectorPath.Add(start);
            p.vectorPath.Add(end);
            if (callback != null)
                callback(p);
            return p;
        }
    }
}

namespace Pathfinding.RVO
{
    // Local avoidance is not simulated; the target is not kept.
    public class RVOController : MonoBehaviour
    {
        public void SetTarget(Vector3 pos, float speed, float maxSpeed)
        {
        }
    }
}
