// Stand-in for the Unity engine, written for this project: 2D physics (raycasts, colliders, bodies,
// trigger messages) and the visibility messages of the main camera's view. Axis-aligned boxes only.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        static Dictionary<string, int> layers;
        /// <summary>The game's layer names, read from its settings file Layers.txt ("name number" a line).</summary>
        public static int NameToLayer(string name)
        {
            if (layers == null)
            {
                layers = new Dictionary<string, int>();
                foreach (var line in File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Layers.txt")))
                {
                    var parts = line.Trim().Split(' ');
                    if (parts.Length == 2) layers[parts[0]] = int.Parse(parts[1]);
                }
            }
            return layers.TryGetValue(name, out var l) ? l : -1;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        /// <summary>
        /// Any collider but a box has empty bounds at its transform's position here, where Unity
        /// uses the collider's real shape.
        /// </summary>
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        internal bool Live => enabled && !destroyed && !go.destroyed && !go.prefab && go.activeInHierarchy;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var c = transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0);
                // Rotation is ignored, so the box stays axis-aligned, where Unity's bounds enclose
                // the rotated box.
                return new Bounds(new Vector3(c.x, c.y, 0), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
            }
        }
    }

    public class Rigidbody2D : Component
    {
        Vector2 _velocity;
        internal bool asleep;
        public float gravityScale = 1;
        public bool isKinematic;
        public Vector2 velocity { get => _velocity; set { _velocity = value; asleep = false; } }
        /// <summary>
        /// No mass in this stub; Unity's AddForce divides by the body's mass and applies the force
        /// during the physics step.
        /// </summary>
        public void AddForce(Vector2 force) => velocity = _velocity + force * Time.deltaTime;
        public void Sleep() { asleep = true; _velocity = Vector2.zero; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        static Dictionary<Renderer, bool> seen = new Dictionary<Renderer, bool>();

        internal static void Reset() { contacts.Clear(); seen.Clear(); }

        internal static IEnumerable<Collider2D> Colliders()
            => World.objects.ToList().SelectMany(g => g.components.OfType<Collider2D>().ToList()).Where(c => c.Live);

        /// <summary>The nearest collider the ray meets on a layer of the mask (a trigger, or one that holds the origin, at 0, too).</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5)
            => RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();

        /// <summary>Every collider the ray meets (as Raycast finds them), nearest first.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5)
        {
            var hits = new List<RaycastHit2D>();
            var d = direction.magnitude > 0 ? direction * (1 / direction.magnitude) : direction;
            foreach (var c in Colliders())
            {
                if ((layerMask & 1 << c.go.layer) == 0) continue;
                var b = c.bounds;
                float tMin = 0, tMax = distance;
                if (Slab(origin.x, d.x, b.min.x, b.max.x, ref tMin, ref tMax) && Slab(origin.y, d.y, b.min.y, b.max.y, ref tMin, ref tMax))
                    hits.Add(new RaycastHit2D { collider = c, distance = tMin });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
        {
            if (Mathf.Abs(d) < 1e-7f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            if (t1 > t2) (t1, t2) = (t2, t1);
            tMin = Mathf.Max(tMin, t1); tMax = Mathf.Min(tMax, t2);
            return tMin <= tMax;
        }

        internal static void Simulate(float dt)
        {
            var solids = Colliders().Where(c => !c.isTrigger).ToList();
            foreach (var body in World.objects.ToList().SelectMany(g => g.components.OfType<Rigidbody2D>().ToList()))
            {
                if (body.destroyed || !body.go.activeInHierarchy || body.asleep) continue;
                var v = body.velocity;
                if (!body.isKinematic) v += gravity * (body.gravityScale * dt);
                body.velocity = v;
                body.transform.position += (Vector3)(v * dt);
                // Only a falling body's own solid colliders are resolved, by landing on top of
                // other solids; unlike Unity, there is no sideways or upward push-out and no
                // OnCollision message.
                if (body.isKinematic || v.y >= 0) continue;
                foreach (var own in body.go.GetComponents<Collider2D>().Where(c => c.Live && !c.isTrigger))
                    foreach (var other in solids)
                    {
                        if (other.go == body.go || other.transform.IsChildOf(body.transform)) continue;
                        Bounds a = own.bounds, b = other.bounds;
                        if (a.Overlaps(b) && a.min.y - v.y * dt >= b.max.y - 1e-4f)
                        {
                            body.transform.position += new Vector3(0, b.max.y - a.min.y, 0);
                            body.velocity = new Vector2(v.x, 0);
                        }
                    }
            }
            Triggers();
        }

        static void Triggers()
        {
            var all = Colliders().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null || a.go == b.go || ra != null && ra == rb) continue;
                    if (!a.bounds.Overlaps(b.bounds)) continue;
                    now.Add((a, b));
                }
            foreach (var p in now) Notify(p, contacts.Contains(p) || contacts.Contains((p.Item2, p.Item1)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var p in contacts.ToList())
                if (!now.Contains(p) && !now.Contains((p.Item2, p.Item1))) Notify(p, "OnTriggerExit2D");
            contacts = now;
        }

        static void Notify((Collider2D a, Collider2D b) p, string message)
        {
            Send(p.a, p.b, message);
            Send(p.b, p.a, message);
        }

        static void Send(Collider2D self, Collider2D other, string message)
        {
            if (self.go.destroyed || !self.go.activeInHierarchy) return;
            World.SendAll(self.go, message, other);
            var body = self.attachedRigidbody;
            if (body != null && body.go != self.go) World.SendAll(body.go, message, other);
        }

        internal static void UpdateVisibility()
        {
            var cam = Camera.main;
            if (cam == null) return;
            var p = cam.transform.position;
            // Only the main camera, taken as orthographic, is checked, where Unity counts every
            // camera, the editor's Scene view included.
            var view = new Bounds(new Vector3(p.x, p.y, 0), new Vector3(cam.orthographicSize * cam.aspect * 2, cam.orthographicSize * 2, 0));
            foreach (var r in World.objects.ToList().SelectMany(g => g.components.OfType<Renderer>().ToList()))
            {
                if (r.destroyed || r.go.destroyed || !r.go.activeInHierarchy || !r.enabled) continue;
                bool visible = view.Overlaps(r.bounds);
                seen.TryGetValue(r, out var was);
                if (visible == was) continue;
                seen[r] = visible;
                World.SendAll(r.go, visible ? "OnBecameVisible" : "OnBecameInvisible", null);
            }
        }
    }
}
