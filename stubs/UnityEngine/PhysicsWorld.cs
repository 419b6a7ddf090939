// Stand-in for the Unity engine's physics step (not a Unity API): box overlaps only. Each frame, after FixedUpdate,
// bodies move by their velocity (under gravity when useGravity), trigger pairs send OnTriggerEnter/Stay/Exit(Collider
// other) and touching solid pairs with a body OnCollisionEnter/Stay/Exit(Collision) to both objects (and to the body's
// object); CharacterController.Move stops a fall on the top of a solid BoxCollider (isGrounded). Used by the frame loop.
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class PhysicsWorld
    {
        static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

        // The pairs touching at the last step, each pair once (lower instance id first).
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            touching.Clear();
        }

        /// <summary>The Rigidbody a collider moves with: on its object or the nearest parent that has one.</summary>
        static Rigidbody Body(Collider c)
        {
            for (Transform t = c.transform; (object)t != null; t = t.parent)
            {
                Rigidbody body = t.gameObject.GetComponent<Rigidbody>();
                if (body != null) return body;
            }
            return null;
        }

        static void MoveBodies()
        {
            float dt = Time.deltaTime;
            foreach (GameObject go in EngineHost.objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body == null || body.isKinematic) continue;
                if (body.useGravity) body.velocity += gravity * dt;
                if (body.velocity != Vector3.zero) go.transform.position += body.velocity * dt;
            }
        }

        static List<Collider> ActiveColliders()
        {
            var list = new List<Collider>();
            foreach (GameObject go in EngineHost.objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    Collider col = c as Collider;
                    if ((object)col != null && !col.destroyed && col.enabled) list.Add(col);
                }
            }
            return list;
        }

        /// <summary>A collider that moves itself: a CharacterController or one with a Rigidbody.</summary>
        static bool IsDynamic(Collider c)
        {
            return c is CharacterController || Body(c) != null;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        /// <summary>Trigger messages as Unity sends them: a pair needs a trigger and a moving collider; solid pairs need a
        /// body (a CharacterController meets solids through Move, not here). Parts of one object tree do not touch.</summary>
        internal static void Step()
        {
            MoveBodies();
            List<Collider> all = ActiveColliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                Collider a = all[i];
                bool aDyn = IsDynamic(a);
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider b = all[j];
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (!aDyn && !IsDynamic(b)) continue;
                    }
                    else if (a is CharacterController || b is CharacterController || (Body(a) == null && Body(b) == null))
                    {
                        continue;
                    }
                    if ((object)a.transform.root == b.transform.root) continue;
                    if (!Overlap(a.bounds, b.bounds)) continue;
                    now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            }
            foreach (var pair in now)
            {
                string phase = touching.Contains(pair) ? "Stay" : "Enter";
                Send(pair.Item1, pair.Item2, phase);
                Send(pair.Item2, pair.Item1, phase);
            }
            foreach (var pair in touching)
            {
                if (now.Contains(pair)) continue;
                Collider a = pair.Item1, b = pair.Item2;
                // A collider destroyed or switched off leaves without a message, as in Unity.
                if (a.destroyed || b.destroyed || !a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                Send(a, b, "Exit");
                Send(b, a, "Exit");
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        /// <summary>OnTrigger{phase} or OnCollision{phase} to the collider's object and to its body's object.</summary>
        static void Send(Collider to, Collider other, string phase)
        {
            if (to.destroyed || !to.gameObject.activeInHierarchy || other.destroyed) return;
            bool trigger = to.isTrigger || other.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            object arg = trigger ? (object)other : new Collision(other);
            Send(to.gameObject, message, arg);
            Rigidbody body = Body(to);
            if (body != null && (object)body.gameObject != to.gameObject) Send(body.gameObject, message, arg);
        }

        static void Send(GameObject to, string message, object arg)
        {
            foreach (Component c in to.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if ((object)b != null && !b.destroyed && b.awoken && EngineHost.FindMethod(b.GetType(), message, 1) != null)
                    EngineHost.Send(b, message, arg);
            }
        }

        /// <summary>The lowest the controller's bottom may go on this move: the top of a solid box under it that it was
        /// above before the move; grounded when it lands there.</summary>
        internal static float Land(CharacterController cc, Vector3 from, Vector3 to, out bool grounded)
        {
            grounded = false;
            float half = Mathf.Max(cc.height * 0.5f, cc.radius);
            float bottomFrom = from.y + cc.center.y - half;
            float bottomTo = to.y + cc.center.y - half;
            float y = to.y;
            if (bottomTo > bottomFrom) return y;
            foreach (Collider col in ActiveColliders())
            {
                BoxCollider box = col as BoxCollider;
                if ((object)box == null || box.isTrigger || (object)box.transform.root == cc.transform.root) continue;
                Bounds g = box.bounds;
                if (to.x + cc.radius < g.min.x || to.x - cc.radius > g.max.x) continue;
                float top = g.max.y;
                if (bottomFrom >= top - 0.1f && bottomTo <= top)
                {
                    grounded = true;
                    y = Mathf.Max(y, top - cc.center.y + half);
                }
            }
            return y;
        }
    }
}
