// Stand-in for Unity's 2D physics: BoxCollider2D boxes, Physics2D.Raycast against them on the
// masked layers, and OnTriggerEnter2D when two colliders begin to overlap and either is a trigger.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>
        /// Only "map" is known here, as layer 8, and every other name gives -1; Unity looks the
        /// name up in the project's layer settings.
        /// </summary>
        public static int NameToLayer(string layerName) => layerName == "map" ? 8 : -1;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;
        internal virtual Vector2 boxSize => Vector2.zero;

        /// <summary>The world box: offset and size through the transform. A zero size has no box.</summary>
        internal bool Box(out Vector2 min, out Vector2 max)
        {
            var half = boxSize / 2;
            // A rotated box becomes the axis-aligned box around its corners, so raycasts and
            // overlaps test that larger box, where Unity tests the rotated shape.
            var corners = new[] { new Vector2(-half.x, -half.y), new Vector2(half.x, -half.y), new Vector2(-half.x, half.y), new Vector2(half.x, half.y) }
                .Select(c => (Vector2)transform.TransformPoint(offset + c)).ToList();
            min = new Vector2(corners.Min(c => c.x), corners.Min(c => c.y));
            max = new Vector2(corners.Max(c => c.x), corners.Max(c => c.y));
            return max.x > min.x && max.y > min.y;
        }
        public override string Describe() => Box(out var min, out var max) ? $"box {min}..{max} trigger {isTrigger}" : "no box";
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 boxSize => size;
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public float distance;
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<Collider2D> Colliders() => Engine.Live().OfType<Collider2D>();

        /// <summary>The nearest box on the masked layers along the ray; a ray that starts inside a box hits it at its start.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var dir = direction.normalized;
            var best = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.Box(out var min, out var max)) continue;
                float near = 0, far = distance;
                if (!Slab(origin.x, dir.x, min.x, max.x, ref near, ref far) || !Slab(origin.y, dir.y, min.y, max.y, ref near, ref far)) continue;
                if (near < best.distance) best = new RaycastHit2D { point = origin + dir * near, distance = near, collider = c };
            }
            return best.collider == null ? default : best;
        }

        static bool Slab(float start, float dir, float min, float max, ref float near, ref float far)
        {
            if (dir == 0) return start >= min && start <= max;
            float t1 = (min - start) / dir, t2 = (max - start) / dir;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        /// <summary>Sends OnTriggerEnter2D to both objects for each pair that began to overlap this frame.</summary>
        internal static void Step()
        {
            var boxes = new List<(Collider2D c, Vector2 min, Vector2 max)>();
            foreach (var c in Colliders())
                if (c.Box(out var min, out var max)) boxes.Add((c, min, max));
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var (a, b) = (boxes[i], boxes[j]);
                    // Any overlapping pair with a trigger counts here, while Unity also needs a
                    // Rigidbody2D on one of the two objects before it sends trigger messages.
                    if ((a.c.isTrigger || b.c.isTrigger) && a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y)
                        now.Add((a.c, b.c));
                }
            foreach (var (a, b) in now.Where(pair => !touching.Contains(pair)).ToList())
            {
                foreach (var script in a.gameObject.components.ToList()) if (script.live) Engine.Send(script, "OnTriggerEnter2D", b);
                foreach (var script in b.gameObject.components.ToList()) if (script.live) Engine.Send(script, "OnTriggerEnter2D", a);
            }
            touching.Clear();
            touching.UnionWith(now);
        }
    }
}
