// Stand-in for the Unity engine's navigation: no path finding, the ground is flat and open.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Component
    {
        public float speed = 3.5f;

        bool hasDestination;
        Vector3 target;

        public Vector3 destination
        {
            get => target;
            set
            {
                target = value;
                hasDestination = true;
            }
        }

        public float remainingDistance { get; private set; }

        // Each frame the agent goes straight toward its destination at its speed.
        void Update()
        {
            if (!hasDestination)
            {
                return;
            }
            float step = speed * Time.deltaTime;
            float left = Vector3.Distance(transform.position, target);
            transform.position = left <= step ? target : transform.position + (target - transform.position) * (step / left);
            remainingDistance = Vector3.Distance(transform.position, target);
        }
    }

    public class NavMeshSurface : Component
    {
        // Flat ground has nothing to bake.
        public void BuildNavMesh()
        {
        }
    }
}
