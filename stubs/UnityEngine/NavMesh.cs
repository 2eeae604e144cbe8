// Stand-in for Unity's UnityEngine.AI.NavMeshAgent (not Unity's code; there is no navigation mesh here): the agent walks
// straight toward its destination on the ground plane (x, z; y kept) at speed, turns to face it (yaw only) and ends its
// path on arrival. Host moves the agents once a frame, after Update.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool isStopped { get; private set; }
        public bool hasPath { get; private set; }
        Vector3 target;

        public Vector3 destination => target;

        // False on a disabled or inactive agent, as Unity refuses it there.
        public bool SetDestination(Vector3 target)
        {
            if (!enabled || !gameObject.activeInHierarchy) return false;
            this.target = target;
            hasPath = true;
            return true;
        }

        public void ResetPath() => hasPath = false;
        public void Stop() => isStopped = true;
        public void Resume() => isStopped = false;

        internal static void MoveAll()
        {
            foreach (Component c in Host.components.ToArray())
                if (c is NavMeshAgent agent && agent.enabledFlag && !agent.destroyed && agent.gameObject.IsLive && agent.hasPath && !agent.isStopped)
                    agent.Move(Time.deltaTime);
        }

        void Move(float dt)
        {
            Vector3 pos = transform.position;
            Vector3 to = Flat(target - pos);
            float dist = to.magnitude;
            if (dist > 1e-5f)
            {
                transform.rotation = Quaternion.LookRotation(to / dist);
                float step = System.Math.Min(speed * dt, dist);
                transform.position = pos + to / dist * step;
                dist -= step;
            }
            if (dist <= 1e-4f) hasPath = false;
        }

        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0f, v.z);
    }
}
