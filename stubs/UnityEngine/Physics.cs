// Stand-in for Unity's 2D physics: bodies move by their velocity, solids block, contacts send Enter and Exit, raycasts and overlaps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Velocity is all a body has here: no gravity, mass or drag act on it, whereas a dynamic
        /// Unity Rigidbody2D falls under gravity unless its gravityScale is 0.
        /// </summary>
        public Vector2 velocity;
    }

    // Centred on its object, neither rotated nor scaled.
    public class Collider2D : Component
    {
        public bool isTrigger;
        public bool enabled = true;

        // How far a point is from the collider placed at center; 0 inside.
        internal virtual float Distance(Vector2 point, Vector2 center) => 0;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float Distance(Vector2 point, Vector2 center) => Math.Max(0, (point - center).magnitude - radius);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override float Distance(Vector2 point, Vector2 center) =>
            new Vector2(Math.Max(0, Math.Abs(point.x - center.x) - size.x / 2), Math.Max(0, Math.Abs(point.y - center.y) - size.y / 2)).magnitude;
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    public static class Physics2D
    {
        // Keeps a blocked body touching what blocks it.
        const float margin = 0.05f;
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Active() =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        static bool Touch(Collider2D a, Vector2 pa, Collider2D b, Vector2 pb, float margin)
        {
            if (a is CircleCollider2D ca) return b.Distance(pa, pb) < ca.radius + margin;
            if (b is CircleCollider2D cb) return a.Distance(pb, pa) < cb.radius + margin;
            Vector2 sa = ((BoxCollider2D)a).size, sb = ((BoxCollider2D)b).size;
            return Math.Abs(pa.x - pb.x) < (sa.x + sb.x) / 2 + margin && Math.Abs(pa.y - pb.y) < (sa.y + sb.y) / 2 + margin;
        }

        internal static void Step()
        {
            List<Collider2D> colliders = Active();
            List<Collider2D> solids = colliders.Where(c => !c.isTrigger).ToList();
            foreach (Rigidbody2D body in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
            {
                if (body.velocity == Vector2.zero) continue;
                Vector2 from = body.transform.position, to = from + body.velocity * (Time.timeScale / 60);
                // A move that would bring a solid into a solid it did not already overlap is not made.
                bool blocked = solids.Any(a => a.gameObject == body.gameObject && solids.Any(b => b.gameObject != body.gameObject
                    && Touch(a, to, b, b.transform.position, 0) && !Touch(a, from, b, b.transform.position, 0)));
                // A blocked body keeps both its place and its velocity for the frame, whereas a
                // dynamic Unity Rigidbody2D is stopped by the solver at the contact and loses the
                // velocity into the surface.
                if (!blocked) body.transform.position = to;
            }

            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject != b.gameObject && Touch(a, a.transform.position, b, b.transform.position, margin))
                        touching.Add((a, b));
                }
            // Messages go to any touching pair on different objects, even when neither has a
            // Rigidbody2D, whereas Unity requires at least one of the two to have one.
            foreach (var pair in touching.Where(p => !contacts.Contains(p)).ToList()) Send(pair, "Enter");
            foreach (var pair in contacts.Where(p => !touching.Contains(p)).ToList()) Send(pair, "Exit");
            contacts = touching;
        }

        static void Send((Collider2D a, Collider2D b) pair, string phase)
        {
            if (pair.a.isTrigger || pair.b.isTrigger)
            {
                pair.a.gameObject.Send("OnTrigger" + phase + "2D", pair.b);
                pair.b.gameObject.Send("OnTrigger" + phase + "2D", pair.a);
            }
            else
            {
                pair.a.gameObject.Send("OnCollision" + phase + "2D", new Collision2D { collider = pair.b });
                pair.b.gameObject.Send("OnCollision" + phase + "2D", new Collision2D { collider = pair.a });
            }
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity) =>
            RaycastAll(origin, direction, distance).FirstOrDefault();

        // Hits among enabled colliders, triggers too, nearest first; a collider holding the origin is hit at 0.
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
        {
            Vector2 dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Active())
            {
                float t = 0, d = 1;
                for (int i = 0; i < 200 && d > 1e-4f && t <= distance && t < 1000; i++)
                {
                    d = c.Distance(origin + dir * t, c.transform.position);
                    if (d > 1e-4f) t += d;
                }
                if (d <= 1e-4f && t <= distance)
                    hits.Add(new RaycastHit2D { collider = c, point = origin + dir * t, distance = t });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static Collider2D[] OverlapCircleAll(Vector2 center, float radius) =>
            Active().Where(c => c.Distance(center, c.transform.position) < radius).ToArray();
    }
}
