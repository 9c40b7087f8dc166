// Stand-in for the Unity engine's physics queries: rays against every active BoxCollider in the
// scene, each taken as an oriented box in world space, with fixed layer indices.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform => collider.transform;
    }

    public static class LayerMask
    {
        public static int NameToLayer(string name)
        {
            return name == "Default" ? 0 : name == "Grass" ? 8 : name == "Box" ? 9 : -1;
        }
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (GameObject go in Engine.s_Roots.ToArray().SelectMany(r => r.Tree()).Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0))
            {
                foreach (BoxCollider box in go.m_Components.OfType<BoxCollider>())
                {
                    float distance;
                    if (Hit(box, ray, maxDistance, out distance))
                        hits.Add(new RaycastHit { collider = box, distance = distance, point = ray.origin + ray.direction * distance });
                }
            }
            return hits.ToArray();
        }

        private static bool Hit(BoxCollider box, Ray ray, float maxDistance, out float near)
        {
            // The ray is taken into the box's local space; a unit step along the world ray keeps its
            // length as a parameter there, so the distances found are world distances.
            Vector3 o = box.transform.InverseTransformPoint(ray.origin);
            Vector3 d = box.transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            near = 0;
            float far = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                float min = box.center[i] - box.size[i] / 2;
                float max = box.center[i] + box.size[i] / 2;
                if (Math.Abs(d[i]) < 1e-7f)
                {
                    if (o[i] < min || o[i] > max)
                        return false;
                    continue;
                }
                float t1 = (min - o[i]) / d[i];
                float t2 = (max - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far)
                    return false;
            }
            return true;
        }
    }
}
