// Stand-in for the Unity engine: sphere colliders that touch, with no real physics. Two colliders
// touch when their centres are no farther apart than their radii together.
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Collision(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public GameObject gameObject { get; }
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Object.FindObjectsOfType<SphereCollider>().Where(c => Vector3.Distance(c.transform.position, position) <= radius + c.radius).ToArray();
        }

        // Each frame, both sides of every touching pair get OnCollisionStay.
        internal static void SendCollisionStay()
        {
            SphereCollider[] colliders = Object.FindObjectsOfType<SphereCollider>();
            foreach (SphereCollider a in colliders)
            {
                foreach (SphereCollider b in colliders.Where(b => b.gameObject != a.gameObject))
                {
                    if (Vector3.Distance(a.transform.position, b.transform.position) <= a.radius + b.radius)
                    {
                        a.gameObject.components.ToList().ForEach(c => PlayerLoop.Send(c, "OnCollisionStay", new Collision(b.gameObject)));
                    }
                }
            }
        }
    }

    // Gizmos are drawn in the editor only; nothing is drawn here.
    public static class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }
}
