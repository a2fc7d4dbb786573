// Stand-in for the Unity engine (headless, nothing is drawn): rigidbodies and axis-aligned box
// colliders, stepped once a frame, with trigger and collision enter/exit messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true, isKinematic;
        public float mass = 1;

        /// <summary>A force acting over one physics step.</summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            // The position argument is ignored in this stub, so the force changes only the
            // velocity. Unity's AddForceAtPosition also adds torque when the point is off the
            // centre of mass.
            velocity = velocity + force * (Time.fixedDeltaTime / mass);
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>An axis-aligned box; center and size are in world units.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal Vector3 Center => transform.position + center;
        internal float Top => Center.y + size.y / 2;
    }

    public class Collision
    {
        /// <summary>The other side's rigidbody transform, else its collider's.</summary>
        public Transform transform;
    }

    public static class Physics
    {
        internal static HashSet<(BoxCollider, BoxCollider)> s_Touching = new HashSet<(BoxCollider, BoxCollider)>();

        internal static void Step()
        {
            List<BoxCollider> cols = new List<BoxCollider>();
            List<Rigidbody> bodies = new List<Rigidbody>();
            foreach (GameObject obj in Engine.Live())
                foreach (Component c in obj.m_Components)
                    if (c is BoxCollider box) cols.Add(box);
                    else if (c is Rigidbody body) bodies.Add(body);
            Rigidbody[] owner = cols.ConvertAll(Body).ToArray();

            float dt = Time.fixedDeltaTime;
            foreach (Rigidbody body in bodies)
            {
                if (body.isKinematic) continue;
                if (body.useGravity) body.velocity.y -= 9.81f * dt;
                BoxCollider own = body.GetComponent<BoxCollider>();
                float centre = own == null ? 0 : own.Center.y;
                body.transform.position = body.transform.position + body.velocity * dt;
                Vector3 turn = body.transform.localEulerAngles + body.angularVelocity * (dt * Mathf.Rad2Deg);
                body.transform.localEulerAngles = new Vector3(turn.x % 360, turn.y % 360, turn.z % 360);
                // A falling body is set on the top of a static solid box that it overlaps below its
                // centre, as it stood before this step.
                if (own == null || own.isTrigger || body.velocity.y > 0) continue;
                float top = float.MinValue;
                for (int i = 0; i < cols.Count; i++)
                    if (owner[i] == null && !cols[i].isTrigger && Overlap(own, cols[i]) && cols[i].Top <= centre + 1e-4f)
                        top = Math.Max(top, cols[i].Top);
                if (top == float.MinValue) continue;
                body.transform.position = body.transform.position + new Vector3(0, top - (own.Center.y - own.size.y / 2), 0);
                body.velocity.y = 0;
            }

            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            List<(BoxCollider, BoxCollider)> enter = new List<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    // Any two boxes with different owners are paired here, so a kinematic body
                    // touching a static solid box gets OnCollision messages. Unity sends collision
                    // messages only when a non-kinematic rigidbody is involved.
                    if (owner[i] == owner[j] || !Overlap(cols[i], cols[j])) continue;
                    var pair = cols[i].m_Id < cols[j].m_Id ? (cols[i], cols[j]) : (cols[j], cols[i]);
                    now.Add(pair);
                    if (!s_Touching.Contains(pair)) enter.Add(pair);
                }
            // A pair whose side was deactivated or destroyed ends without a message.
            List<(BoxCollider, BoxCollider)> exit = new List<(BoxCollider, BoxCollider)>();
            foreach (var pair in s_Touching)
                if (!now.Contains(pair) && pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy) exit.Add(pair);
            s_Touching = now;
            foreach (var (a, b) in exit) Notify(a, b, "Exit");
            foreach (var (a, b) in enter) Notify(a, b, "Enter");
        }

        static Rigidbody Body(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody>() is Rigidbody body) return body;
            return null;
        }

        /// <summary>Touching counts as overlapping.</summary>
        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            // This stub ignores the transform's rotation and scale. Unity's BoxCollider center and
            // size are local, and the box turns and scales with its transform.
            Vector3 d = a.Center - b.Center, s = (a.size + b.size) / 2;
            return Math.Abs(d.x) <= s.x + 1e-4f && Math.Abs(d.y) <= s.y + 1e-4f && Math.Abs(d.z) <= s.z + 1e-4f;
        }

        static void Notify(BoxCollider a, BoxCollider b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            Tell(a, b, trigger, phase);
            Tell(b, a, trigger, phase);
        }

        /// <summary>The message goes to the collider's object and to its rigidbody's, if another.</summary>
        static void Tell(BoxCollider self, BoxCollider other, bool trigger, string phase)
        {
            object arg = trigger ? other : new Collision { transform = (Body(other) ?? (Component)other).transform };
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            Engine.SendTo(self.gameObject, message, arg);
            Rigidbody body = Body(self);
            if (body != null && body.gameObject != self.gameObject) Engine.SendTo(body.gameObject, message, arg);
        }
    }
}
