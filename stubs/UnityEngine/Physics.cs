// Stand-in for Unity's engine: the camera's projection, rays and sphere colliders.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A perspective camera with a 60 degree vertical field of view and the screen's aspect.
    /// </summary>
    public class Camera : Behaviour
    {
        static readonly float tanHalfView = MathF.Tan(30f * Mathf.Deg2Rad);

        public Ray ScreenPointToRay(Vector3 pos)
        {
            transform.Axes(out Vector3 forward, out Vector3 right, out Vector3 up);
            float sx = (2f * pos.x / Screen.width - 1f) * tanHalfView * Screen.width / Screen.height;
            float sy = (2f * pos.y / Screen.height - 1f) * tanHalfView;
            return new Ray(transform.position, (forward + right * sx + up * sy).normalized);
        }

        /// <summary>
        /// Screen pixels of a world point, and its depth in front of the camera as z.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            transform.Axes(out Vector3 forward, out Vector3 right, out Vector3 up);
            Vector3 d = position - transform.position;
            float depth = Vector3.Dot(d, forward);
            float sx = Vector3.Dot(d, right) / (depth * tanHalfView * Screen.width / Screen.height);
            float sy = Vector3.Dot(d, up) / (depth * tanHalfView);
            return new Vector3((sx + 1f) * Screen.width / 2f, (sy + 1f) * Screen.height / 2f, depth);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest collider of an active object that the ray meets within maxDistance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            foreach (SphereCollider sphere in Object.FindObjectsOfType<SphereCollider>())
            {
                Vector3 toOrigin = ray.origin - sphere.transform.position;
                float b = Vector3.Dot(toOrigin, ray.direction);
                float disc = b * b - toOrigin.sqrMagnitude + sphere.radius * sphere.radius;
                if (disc < 0) continue;
                float t = -b - MathF.Sqrt(disc);
                if (t < 0) t = -b + MathF.Sqrt(disc);
                if (t >= 0 && t <= maxDistance && t < hitInfo.distance)
                {
                    hitInfo = new RaycastHit { collider = sphere, distance = t };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
