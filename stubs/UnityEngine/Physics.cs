// Stand-in for the Unity engine: 2D physics on axis-aligned boxes, layers and rays.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // A box of the given size, centred on its transform.
    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);

        public Bounds bounds => new Bounds { center = transform.position, extents = new Vector3(size.x / 2, size.y / 2) };

        // the boxes overlap or touch
        public bool IsTouching(Collider2D other)
        {
            Bounds a = bounds, b = other.bounds;
            return a.min.x <= b.max.x + Physics2D.Skin && b.min.x <= a.max.x + Physics2D.Skin
                && a.min.y <= b.max.y + Physics2D.Skin && b.min.y <= a.max.y + Physics2D.Skin;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collision2D
    {
        // the other object
        public GameObject gameObject { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class LayerMask
    {
        // layer names by number, set by the host as the project's settings would
        public static string[] names = { "Default" };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(names, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Aggregate(0, (mask, name) => mask | 1 << NameToLayer(name));
        }
    }

    public static class Physics2D
    {
        internal const float Skin = 0.001f;
        const float Gravity = -9.81f;
        // the layer collision matrix: every layer collides with all at first
        static readonly int[] masks = Enumerable.Repeat(-1, 32).ToArray();
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static int GetLayerCollisionMask(int layer)
        {
            return masks[layer];
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            masks[layer1] = ignore ? masks[layer1] & ~(1 << layer2) : masks[layer1] | 1 << layer2;
            masks[layer2] = ignore ? masks[layer2] & ~(1 << layer1) : masks[layer2] | 1 << layer1;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            return RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
        }

        // every active collider of the mask's layers on the ray, nearest first
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            float length = ((Vector3)direction).magnitude;
            Vector2 unit = length > 0 ? new Vector2(direction.x / length, direction.y / length) : direction;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            // Disabled colliders still count here and in Step, while Unity ignores them.
            foreach (Collider2D collider in Engine.Active<Collider2D>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                float near = 0, far = float.MaxValue;
                Bounds b = collider.bounds;
                foreach ((float o, float d, float min, float max) in new[] { (origin.x, unit.x, b.min.x, b.max.x), (origin.y, unit.y, b.min.y, b.max.y) })
                {
                    if (d == 0)
                    {
                        // along an edge or outside: no hit
                        far = o > min && o < max ? far : -1;
                        continue;
                    }
                    near = Math.Max(near, Math.Min((min - o) / d, (max - o) / d));
                    far = Math.Min(far, Math.Max((min - o) / d, (max - o) / d));
                }
                if (near <= far && near <= distance)
                {
                    hits.Add(new RaycastHit2D { collider = collider, distance = near });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        // Each body falls, moves by its velocity and stops against the layers it collides with;
        // a contact that is new calls OnCollisionEnter2D on both objects.
        internal static void Step()
        {
            List<Collider2D> colliders = Engine.Active<Collider2D>().ToList();
            List<(Collider2D, Collider2D)> touching = new List<(Collider2D, Collider2D)>();
            foreach (Rigidbody2D body in Engine.Active<Rigidbody2D>().ToList())
            {
                Collider2D own = body.GetComponent<Collider2D>();
                List<Collider2D> solid = colliders.Where(c => c.gameObject != body.gameObject
                    && (GetLayerCollisionMask(body.gameObject.layer) & 1 << c.gameObject.layer) != 0).ToList();
                // Every body takes full gravity: there is no gravityScale or body type as in
                // Unity.
                body.velocity.y += Gravity * Time.deltaTime;
                Vector3 position = body.transform.position;
                float dx = Sweep(own, solid, body.velocity.x * Time.deltaTime, 0);
                // A blocked axis just stops, with no bounce or friction as Unity's solver would
                // apply.
                body.velocity.x = dx == body.velocity.x * Time.deltaTime ? body.velocity.x : 0;
                position.x += dx;
                body.transform.position = position;
                float dy = Sweep(own, solid, body.velocity.y * Time.deltaTime, 1);
                body.velocity.y = dy == body.velocity.y * Time.deltaTime ? body.velocity.y : 0;
                position.y += dy;
                body.transform.position = position;
                touching.AddRange(solid.Where(c => own.IsTouching(c)).Select(c => (own, c)));
            }
            // Only OnCollisionEnter2D is sent; there is no OnCollisionStay2D or OnCollisionExit2D
            // as in Unity.
            List<(Collider2D, Collider2D)> entered = touching.Where(pair => !contacts.Contains(pair)).ToList();
            contacts = new HashSet<(Collider2D, Collider2D)>(touching);
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                Enter(a.gameObject, b.gameObject);
                Enter(b.gameObject, a.gameObject);
            }
        }

        static void Enter(GameObject target, GameObject other)
        {
            foreach (MonoBehaviour script in target.components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(script, "OnCollisionEnter2D", new Collision2D { gameObject = other });
            }
        }

        // how far the box may move along the axis (0 for x, 1 for y) before it meets a solid box
        static float Sweep(Collider2D own, List<Collider2D> solid, float delta, int axis)
        {
            Bounds a = own.bounds;
            foreach (Collider2D c in solid)
            {
                Bounds b = c.bounds;
                float aMin = axis == 0 ? a.min.x : a.min.y, aMax = axis == 0 ? a.max.x : a.max.y;
                float bMin = axis == 0 ? b.min.x : b.min.y, bMax = axis == 0 ? b.max.x : b.max.y;
                bool across = axis == 0
                    ? b.min.y < a.max.y - Skin && b.max.y > a.min.y + Skin
                    : b.min.x < a.max.x - Skin && b.max.x > a.min.x + Skin;
                if (across && delta > 0 && bMin >= aMax - Skin)
                {
                    delta = Math.Min(delta, bMin - aMax);
                }
                if (across && delta < 0 && bMax <= aMin + Skin)
                {
                    delta = Math.Max(delta, bMax - aMin);
                }
            }
            return delta;
        }
    }
}
