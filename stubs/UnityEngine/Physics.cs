// Stand-in for the Unity engine's physics and camera, kept plain: box colliders (turned with their
// transform), rays against them, trigger boxes, and a rigidbody that only integrates torque.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        internal Vector3 torque;

        public Vector3 velocity;
        public bool freezeRotation;
        public float maxAngularVelocity = 7;
        public Vector3 angularVelocity;

        // Local-space torque, applied at the next fixed step.
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) => this.torque += transform.rotation * torque;

        internal void Step()
        {
            // The mode and the body's inertia play no part, angular velocity never turns the
            // transform, and freezeRotation is not checked, unlike in Unity.
            angularVelocity += torque * Time.fixedDeltaTime;
            torque = Vector3.zero;
            if (angularVelocity.magnitude > maxAngularVelocity)
                angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        Vector3 half => Vector3.Scale(size, transform.localScale) * 0.5f;
        Vector3 worldCenter => transform.position + transform.rotation * Vector3.Scale(center, transform.localScale);
        Vector3 local(Vector3 v) => Quaternion.Inverse(transform.rotation) * v;

        internal bool Contains(Vector3 point)
        {
            Vector3 p = local(point - worldCenter), h = half;
            return Math.Abs(p.x) <= h.x && Math.Abs(p.y) <= h.y && Math.Abs(p.z) <= h.z;
        }

        // The distance along the ray to where it enters the box, and the normal of that face.
        internal bool Intersect(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            Vector3 o = local(origin - worldCenter), d = local(direction), h = half;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            var face = Vector3.zero;
            distance = 0;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (Math.Abs(o[i]) > h[i]) return false;
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                float enter = Math.Min(t1, t2), s = -Math.Sign(d[i]);
                if (enter > near)
                {
                    near = enter;
                    face = i == 0 ? new Vector3(s, 0, 0) : i == 1 ? new Vector3(0, s, 0) : new Vector3(0, 0, s);
                }
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || near < 0) return false;
            distance = near;
            normal = transform.rotation * face;
            return true;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public static class Physics
    {
        static readonly HashSet<(Rigidbody, Collider)> inside = new HashSet<(Rigidbody, Collider)>();

        static IEnumerable<T> All<T>() => Host.objects.Where(o => o.live).SelectMany(o => o.GetComponents<T>());

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        // The nearest box on the mask's layers that the ray enters within maxDistance.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            direction = direction.normalized;
            bool found = false;
            foreach (var box in All<BoxCollider>().Where(b => (layerMask & (1 << b.gameObject.layer)) != 0).ToList())
            {
                if (box.Intersect(origin, direction, out float d, out Vector3 normal) && d <= maxDistance && (!found || d < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { point = origin + direction * d, normal = normal, distance = d, collider = box };
                    found = true;
                }
            }
            return found;
        }

        // One fixed step: torque, then OnTriggerStay for each body inside a trigger box and
        // OnTriggerExit for each that left one.
        internal static void Step()
        {
            var triggers = All<BoxCollider>().Where(b => b.isTrigger).ToList();
            foreach (var body in All<Rigidbody>().ToList())
            {
                body.Step();
                foreach (var trigger in triggers)
                {
                    // Only the body's position is tested, and the body needs no collider of its
                    // own. OnTriggerEnter is never sent and the trigger's object gets no message,
                    // unlike Unity.
                    if (trigger.Contains(body.transform.position))
                    {
                        inside.Add((body, trigger));
                        Host.Send(body.gameObject, "OnTriggerStay", trigger);
                    }
                    else if (inside.Remove((body, trigger)))
                    {
                        Host.Send(body.gameObject, "OnTriggerExit", trigger);
                    }
                }
            }
        }

        internal static void Reset() => inside.Clear();
    }

    public struct LayerMask
    {
        // Unity's built-in layers; the project's own (8 on) are set by its settings.
        public static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

        public static int GetMask(params string[] layerNames) =>
            layerNames.Select(n => Array.IndexOf(names, n)).Where(i => i >= 0).Aggregate(0, (mask, i) => mask | 1 << i);
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>
        /// Whether the camera is enabled is not checked, where Unity's Camera.main takes only an
        /// enabled camera.
        /// </summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        // A perspective ray through the screen point, over Screen.width and height.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), aspect = (float)Screen.width / Screen.height;
            var dir = new Vector3((2 * pos.x / Screen.width - 1) * tan * aspect, (2 * pos.y / Screen.height - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * dir);
        }
    }
}
