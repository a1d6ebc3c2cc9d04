// Stand-in for Unity's 2D colliders and Rigidbody2D: shapes read as axis-aligned boxes and circles in world space.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        public bool isTrigger { get; set; }

        internal override void OnRegister()
        {
            Physics2D.s_Colliders.Add(this);
        }

        internal override void OnUnregister()
        {
            Physics2D.s_Colliders.Remove(this);
        }

        internal bool IsLive
        {
            get { return m_Enabled && !m_Destroyed && m_GameObject.IsLiveActive; }
        }

        // The world shape: a circle (radius >= 0) or a box (half extents), centred at center.
        internal virtual bool GetShape(out Vector2 center, out Vector2 half, out float radius)
        {
            center = Center(offset);
            half = new Vector2(0f, 0f);
            radius = -1f;
            return false;
        }

        internal Vector2 Center(Vector2 local)
        {
            Vector3 p = transform.TransformPoint(new Vector3(local.x, local.y, 0f));
            return new Vector2(p.x, p.y);
        }

        internal Vector2 Scale
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        // Box of the points (polygons and edges).
        internal bool BoundsOf(Vector2[] points, out Vector2 center, out Vector2 half, out float radius)
        {
            radius = -1f;
            if (points == null || points.Length == 0)
            {
                center = Center(offset);
                half = new Vector2(0f, 0f);
                return true;
            }
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            foreach (Vector2 p in points)
            {
                minX = Math.Min(minX, p.x);
                minY = Math.Min(minY, p.y);
                maxX = Math.Max(maxX, p.x);
                maxY = Math.Max(maxY, p.y);
            }
            center = Center(offset + new Vector2((minX + maxX) * 0.5f, (minY + maxY) * 0.5f));
            Vector2 s = Scale;
            half = new Vector2((maxX - minX) * 0.5f * s.x, (maxY - minY) * 0.5f * s.y);
            return true;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override bool GetShape(out Vector2 center, out Vector2 half, out float radius)
        {
            center = Center(offset);
            Vector2 s = Scale;
            half = new Vector2(size.x * 0.5f * s.x, size.y * 0.5f * s.y);
            radius = -1f;
            return true;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override bool GetShape(out Vector2 center, out Vector2 half, out float r)
        {
            center = Center(offset);
            Vector2 s = Scale;
            half = new Vector2(0f, 0f);
            r = radius * Math.Max(s.x, s.y);
            return true;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } =
        {
            new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f)
        };

        internal override bool GetShape(out Vector2 center, out Vector2 half, out float radius)
        {
            return BoundsOf(points, out center, out half, out radius);
        }
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        /// <summary>
        /// The points' bounding box counts as solid here, so an edge blocks and triggers over the
        /// whole area between its points. Unity counts only the line segments. The default
        /// horizontal edge gives a box of zero height.
        /// </summary>
        internal override bool GetShape(out Vector2 center, out Vector2 half, out float radius)
        {
            return BoundsOf(points, out center, out half, out radius);
        }
    }

    // Merges the colliders under it in Unity; here it has no shape of its own (those colliders act themselves).
    public class CompositeCollider2D : Collider2D
    {
        public enum GeometryType
        {
            Polygons = 1
        }

        public GeometryType geometryType { get; set; }
    }

    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Static = 2
    }

    public enum ForceMode2D
    {
        Force = 0
    }

    // Its velocity moves its object each FixedUpdate; no gravity and no other dynamics.
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }

        public RigidbodyType2D bodyType { get; set; }

        public float mass { get; set; } = 1f;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            // Velocity changes at once, by force / mass * fixedDeltaTime. Unity gathers the force
            // and applies it in the next physics step, so velocity read right after AddForce is
            // unchanged there. A Static body ignores the force in both.
            Vector2 dv = force / mass;
            velocity = velocity + (mode == ForceMode2D.Force ? dv * Time.fixedDeltaTime : dv);
        }

        internal override void OnRegister()
        {
            Physics2D.s_Bodies.Add(this);
        }

        internal override void OnUnregister()
        {
            Physics2D.s_Bodies.Remove(this);
        }
    }
}
