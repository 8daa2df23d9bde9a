// Stand-in for the Unity engine (no physics engine here): box colliders, OverlapBox and RaycastAll
// as axis-aligned box tests, and a top-down Camera mapping screen pixels to board cells.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        internal bool Live => m_Enabled && !destroyed && gameObject.activeInHierarchy;
        internal virtual void GetBox(out Vector3 min, out Vector3 max) { min = max = transform.position; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>The world box: position plus centre, size around it (no rotation or scale).</summary>
        internal override void GetBox(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.position + center;
            min = c - size / 2;
            max = c + size / 2;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>Enabled colliders on active objects whose box overlaps the given one.</summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents)
        {
            var found = new List<Collider>();
            foreach (Collider c in LiveColliders())
            {
                c.GetBox(out Vector3 min, out Vector3 max);
                if (center.x + halfExtents.x > min.x && center.x - halfExtents.x < max.x &&
                    center.y + halfExtents.y > min.y && center.y - halfExtents.y < max.y &&
                    center.z + halfExtents.z > min.z && center.z - halfExtents.z < max.z)
                    found.Add(c);
            }
            return found.ToArray();
        }

        /// <summary>Every live collider the ray enters (slab test), in no particular order.</summary>
        public static RaycastHit[] RaycastAll(Ray ray)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in LiveColliders())
            {
                c.GetBox(out Vector3 min, out Vector3 max);
                float near = 0, far = float.MaxValue;
                bool hit = true;
                for (int axis = 0; axis < 3 && hit; axis++)
                {
                    float o = ray.origin[axis], d = ray.direction[axis];
                    if (Math.Abs(d) < 1e-9f)
                    {
                        hit = o >= min[axis] && o <= max[axis];
                        continue;
                    }
                    float t1 = (min[axis] - o) / d, t2 = (max[axis] - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    hit = near <= far;
                }
                if (hit)
                    hits.Add(new RaycastHit { collider = c, distance = near });
            }
            return hits.ToArray();
        }

        private static List<Collider> LiveColliders()
        {
            var live = new List<Collider>();
            foreach (Component c in Engine.components)
                if (c is Collider collider && collider.Live)
                    live.Add(collider);
            return live;
        }
    }

    /// <summary>A camera looking straight down on the board from 50 units up.</summary>
    public class Camera : Behaviour
    {
        private static Camera standIn;

        /// <summary>The active camera tagged MainCamera, else a default one.</summary>
        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.components)
                    if (c is Camera cam && cam.enableCalled && cam.CompareTag("MainCamera"))
                        return cam;
                return standIn ??= new Camera();
            }
        }

        public Ray ScreenPointToRay(Vector3 pos) =>
            new Ray(new Vector3(pos.x / Engine.PixelsPerUnit, 50, pos.y / Engine.PixelsPerUnit), Vector3.down);
    }
}
