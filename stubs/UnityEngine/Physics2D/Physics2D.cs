// Stand-in for UnityEngine.Physics2D: overlap and cast queries against the active 2D colliders, and trigger
// messages from their overlaps each FixedUpdate.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }

        public Vector2 point { get; set; }

        public Vector2 normal { get; set; }

        public float distance { get; set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public class Physics2D
    {
        const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        const int AllLayers = ~0;

        internal static readonly List<Collider2D> s_Colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> s_Bodies = new List<Rigidbody2D>();
        static Dictionary<long, Pair> s_Touching = new Dictionary<long, Pair>();

        struct Pair
        {
            internal Collider2D a;
            internal Collider2D b;
        }

        // A collider's world shape for one query.
        struct Shape
        {
            internal Collider2D collider;
            internal float cx, cy, hx, hy, r;

            internal bool IsCircle
            {
                get { return r >= 0f; }
            }
        }

        static List<Shape> Shapes(int layerMask)
        {
            List<Shape> shapes = new List<Shape>();
            foreach (Collider2D c in s_Colliders)
            {
                if (!c.IsLive || (layerMask & (1 << c.m_GameObject.layer)) == 0)
                {
                    continue;
                }
                Vector2 center, half;
                float r;
                if (!c.GetShape(out center, out half, out r))
                {
                    continue;
                }
                shapes.Add(new Shape { collider = c, cx = center.x, cy = center.y, hx = half.x, hy = half.y, r = r });
            }
            return shapes;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            foreach (Shape s in Shapes(layerMask))
            {
                if (Distance(s, point.x, point.y) <= radius)
                {
                    return s.collider;
                }
            }
            return null;
        }

        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = DefaultRaycastLayers)
        {
            List<Collider2D> found = new List<Collider2D>();
            foreach (Shape s in Shapes(layerMask))
            {
                if (Distance(s, point.x, point.y) <= 0f)
                {
                    found.Add(s.collider);
                }
            }
            return found.ToArray();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit2D> hits = Cast(origin, direction, distance, layerMask, 0f, 0f, 0f);
            return hits.Count > 0 ? hits[0] : new RaycastHit2D();
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, distance, layerMask, 0f, 0f, 0f).ToArray();
        }

        public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            Vector2 d = end - start;
            return Cast(start, d, d.magnitude, layerMask, 0f, 0f, 0f).ToArray();
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, distance, layerMask, radius, 0f, 0f).ToArray();
        }

        // The box is taken axis-aligned (angle is not applied).
        public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, direction, distance, layerMask, -1f, Math.Abs(size.x) * 0.5f, Math.Abs(size.y) * 0.5f).ToArray();
        }

        // Distance from a point to a shape (0 inside).
        static float Distance(Shape s, float px, float py)
        {
            if (s.IsCircle)
            {
                float dx = px - s.cx, dy = py - s.cy;
                return Math.Max(0f, (float)Math.Sqrt(dx * dx + dy * dy) - s.r);
            }
            float ox = Math.Max(0f, Math.Abs(px - s.cx) - s.hx);
            float oy = Math.Max(0f, Math.Abs(py - s.cy) - s.hy);
            return (float)Math.Sqrt(ox * ox + oy * oy);
        }

        static Vector2 ClosestPoint(Shape s, float px, float py)
        {
            if (s.IsCircle)
            {
                float dx = px - s.cx, dy = py - s.cy;
                float len = (float)Math.Sqrt(dx * dx + dy * dy);
                if (len <= s.r)
                {
                    return new Vector2(px, py);
                }
                return new Vector2(s.cx + dx / len * s.r, s.cy + dy / len * s.r);
            }
            return new Vector2(Math.Clamp(px, s.cx - s.hx, s.cx + s.hx), Math.Clamp(py, s.cy - s.hy, s.cy + s.hy));
        }

        // A ray (circle radius 0), a circle (radius) or a box (half extents, radius -1) moved along direction.
        static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int layerMask, float radius, float bx, float by)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            float len = direction.magnitude;
            float dx = len > 1e-6f ? direction.x / len : 0f;
            float dy = len > 1e-6f ? direction.y / len : 0f;
            float max = len > 1e-6f ? Math.Max(0f, distance) : 0f;
            foreach (Shape s in Shapes(layerMask))
            {
                float t, nx, ny;
                if (!Enter(s, origin.x, origin.y, dx, dy, max, radius, bx, by, out t, out nx, out ny))
                {
                    continue;
                }
                float px = origin.x + dx * t, py = origin.y + dy * t;
                RaycastHit2D hit = new RaycastHit2D();
                hit.collider = s.collider;
                hit.distance = t;
                hit.point = radius == 0f ? new Vector2(px, py) : ClosestPoint(s, px, py);
                hit.normal = new Vector2(nx, ny);
                hits.Add(hit);
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        // Where the moving shape first touches s, along (dx, dy) within max; t = 0 when it starts touching.
        static bool Enter(Shape s, float ox, float oy, float dx, float dy, float max, float radius, float bx, float by,
            out float t, out float nx, out float ny)
        {
            t = 0f;
            nx = -dx;
            ny = -dy;
            bool circleMover = radius >= 0f;
            if (s.IsCircle && circleMover)
            {
                float R = s.r + radius;
                float fx = ox - s.cx, fy = oy - s.cy;
                float c = fx * fx + fy * fy - R * R;
                if (c <= 0f)
                {
                    return true;
                }
                float b = fx * dx + fy * dy;
                float disc = b * b - c;
                if (b > 0f || disc < 0f)
                {
                    return false;
                }
                t = -b - (float)Math.Sqrt(disc);
                if (t > max)
                {
                    return false;
                }
                float hx = ox + dx * t - s.cx, hy = oy + dy * t - s.cy;
                float hl = (float)Math.Sqrt(hx * hx + hy * hy);
                nx = hl > 0f ? hx / hl : 0f;
                ny = hl > 0f ? hy / hl : 0f;
                return true;
            }
            // Boxes: the target grown by the mover (a circle mover grows it by its radius, a circle target is its box).
            float ex = (s.IsCircle ? s.r : s.hx) + (circleMover ? radius : bx);
            float ey = (s.IsCircle ? s.r : s.hy) + (circleMover ? radius : by);
            float minX = s.cx - ex, maxX = s.cx + ex, minY = s.cy - ey, maxY = s.cy + ey;
            if (ox >= minX && ox <= maxX && oy >= minY && oy <= maxY)
            {
                return true;
            }
            float tMin = 0f, tMax = max;
            float enx = 0f, eny = 0f;
            if (!Slab(ox, dx, minX, maxX, ref tMin, ref tMax, ref enx, ref eny, true)
                || !Slab(oy, dy, minY, maxY, ref tMin, ref tMax, ref enx, ref eny, false))
            {
                return false;
            }
            t = tMin;
            nx = enx;
            ny = eny;
            return true;
        }

        static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax, ref float nx, ref float ny, bool isX)
        {
            if (Math.Abs(d) < 1e-9f)
            {
                return o >= min && o <= max;
            }
            float t1 = (min - o) / d, t2 = (max - o) / d;
            float sign = -1f;
            if (t1 > t2)
            {
                float tmp = t1;
                t1 = t2;
                t2 = tmp;
                sign = 1f;
            }
            if (t1 > tMin)
            {
                tMin = t1;
                nx = isX ? sign : 0f;
                ny = isX ? 0f : sign;
            }
            tMax = Math.Min(tMax, t2);
            return tMin <= tMax;
        }

        static float MinX(Shape s)
        {
            return s.cx - (s.IsCircle ? s.r : s.hx);
        }

        static float MaxX(Shape s)
        {
            return s.cx + (s.IsCircle ? s.r : s.hx);
        }

        static bool Overlap(Shape a, Shape b)
        {
            if (a.IsCircle && b.IsCircle)
            {
                float dx = a.cx - b.cx, dy = a.cy - b.cy, R = a.r + b.r;
                return dx * dx + dy * dy < R * R;
            }
            if (a.IsCircle)
            {
                return Distance(b, a.cx, a.cy) < a.r;
            }
            if (b.IsCircle)
            {
                return Distance(a, b.cx, b.cy) < b.r;
            }
            return Math.Abs(a.cx - b.cx) < a.hx + b.hx && Math.Abs(a.cy - b.cy) < a.hy + b.hy;
        }

        // One object and its children count as one body: their colliders do not trigger each other.
        static bool SameBody(Collider2D a, Collider2D b)
        {
            for (Transform t = a.transform; t != null; t = t.m_Parent)
            {
                if (t == b.transform)
                {
                    return true;
                }
            }
            for (Transform t = b.transform.m_Parent; t != null; t = t.m_Parent)
            {
                if (t == a.transform)
                {
                    return true;
                }
            }
            return false;
        }

        // After FixedUpdate: bodies move by their velocity, then OnTriggerEnter2D/Stay2D/Exit2D from the overlaps
        // where one collider is a trigger (whether or not a Rigidbody2D is there: no code adds one).
        internal static void Simulate()
        {
            float dt = Time.deltaTime;
            foreach (Rigidbody2D body in s_Bodies.ToArray())
            {
                if (body.m_Destroyed || !body.m_GameObject.IsLiveActive || body.bodyType == RigidbodyType2D.Static)
                {
                    continue;
                }
                Vector2 v = body.velocity;
                if (v.x != 0f || v.y != 0f)
                {
                    Transform t = body.transform;
                    Vector3 p = t.position;
                    t.position = new Vector3(p.x + v.x * dt, p.y + v.y * dt, p.z);
                }
            }
            // Sweep along x: only shapes whose x ranges meet are compared.
            List<Shape> shapes = Shapes(AllLayers);
            // Shapes come from every layer, so any two layers can trigger each other here, unlike
            // Unity, where the layer collision matrix can leave a pair of layers out.
            shapes.Sort((p, q) => MinX(p).CompareTo(MinX(q)));
            Dictionary<long, Pair> touching = new Dictionary<long, Pair>();
            for (int i = 0; i < shapes.Count; i++)
            {
                float maxX = MaxX(shapes[i]);
                for (int j = i + 1; j < shapes.Count && MinX(shapes[j]) < maxX; j++)
                {
                    Collider2D a = shapes[i].collider, b = shapes[j].collider;
                    // A pair where neither collider is a trigger is skipped. Solid colliders pass
                    // through each other and get no OnCollisionEnter2D/Stay2D/Exit2D, unlike
                    // Unity, which pushes them apart and sends those messages.
                    if (!a.isTrigger && !b.isTrigger)
                    {
                        continue;
                    }
                    if (!Overlap(shapes[i], shapes[j]) || SameBody(a, b))
                    {
                        continue;
                    }
                    if (a.m_InstanceID > b.m_InstanceID)
                    {
                        Collider2D tmp = a;
                        a = b;
                        b = tmp;
                    }
                    touching[((long)a.m_InstanceID << 32) | (uint)b.m_InstanceID] = new Pair { a = a, b = b };
                }
            }
            Dictionary<long, Pair> before = s_Touching;
            s_Touching = touching;
            foreach (KeyValuePair<long, Pair> p in touching)
            {
                bool stay = before.ContainsKey(p.Key);
                Send(p.Value.a, p.Value.b, stay ? 1 : 0);
                Send(p.Value.b, p.Value.a, stay ? 1 : 0);
            }
            foreach (KeyValuePair<long, Pair> p in before)
            {
                if (!touching.ContainsKey(p.Key))
                {
                    Send(p.Value.a, p.Value.b, 2);
                    Send(p.Value.b, p.Value.a, 2);
                }
            }
        }

        // 0 enter, 1 stay, 2 exit: to every script of the collider's object.
        static void Send(Collider2D to, Collider2D other, int kind)
        {
            // Only the collider's own object receives the message. Unity also sends it to the
            // object of the Rigidbody2D the collider is attached to, when that is another object.
            GameObject go = to.m_GameObject;
            if (go == null || go.m_Destroyed)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed)
                {
                    continue;
                }
                Messages m = Messages.Of(mb.GetType());
                Messages.Call(mb, kind == 0 ? m.OnTriggerEnter2D : kind == 1 ? m.OnTriggerStay2D : m.OnTriggerExit2D, other);
            }
        }

    }
}
