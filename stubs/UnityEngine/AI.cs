// Plain stand-in of the Unity engine: UnityEngine.AI.NavMeshAgent, walking in a straight line to its destination.

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        private Vector3 _destination;

        public NavMeshAgent()
        {
            Host.tickers.Add(Tick);
        }

        public int avoidancePriority { get; set; }
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool pathPending { get; private set; }
        public bool hasPath { get; private set; }
        public float remainingDistance { get; private set; }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            hasPath = pathPending = false;
            remainingDistance = 0;
            return true;
        }

        public bool SetDestination(Vector3 target)
        {
            _destination = target;
            pathPending = true;
            return true;
        }

        // Once a frame: the path is found in the frame after SetDestination, then the agent walks it.
        private bool Tick()
        {
            if (destroyed)
            {
                return true;
            }
            if (!isActiveAndEnabled || !(pathPending || hasPath))
            {
                return false;
            }
            if (!pathPending)
            {
                // stoppingDistance is ignored and there is no acceleration: the agent keeps full
                // speed until it stands on the destination, unlike Unity's, which speeds up and
                // halts within stoppingDistance.
                var step = speed * Time.deltaTime;
                var left = _destination - transform.position;
                transform.position = left.magnitude <= step ? _destination : transform.position + left.normalized * step;
            }
            pathPending = false;
            hasPath = true;
            remainingDistance = Vector3.Distance(transform.position, _destination);
            return false;
        }
    }
}
