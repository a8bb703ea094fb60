// Заменитель физики движка Unity: коробки-коллайдеры без сил и гравитации, их встречи и лучи.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // Коробка размера size вокруг своего объекта
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        /// <summary>
        /// Boxes here stay axis-aligned around transform.position and ignore rotation and scale,
        /// unlike Unity's BoxCollider, which turns and scales with its transform.
        /// </summary>
        internal float Min(int axis) => Axis(transform.position, axis) - Axis(size, axis) / 2;
        internal float Max(int axis) => Axis(transform.position, axis) + Axis(size, axis) / 2;
        static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

        internal bool Overlaps(Collider other) => Enumerable.Range(0, 3).All(i => Min(i) <= other.Max(i) && other.Min(i) <= Max(i));
        internal bool Holds(Vector3 point) => Enumerable.Range(0, 3).All(i => Min(i) <= Axis(point, i) && Axis(point, i) <= Max(i));

        // Расстояние по лучу до входа в коробку, или null
        internal float? Hit(Vector3 origin, Vector3 direction)
        {
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float from = Axis(origin, i), step = Axis(direction, i);
                if (MathF.Abs(step) < 1e-6f)
                {
                    if (from < Min(i) || from > Max(i))
                    {
                        return null;
                    }
                    continue;
                }
                float t1 = (Min(i) - from) / step, t2 = (Max(i) - from) / step;
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
                if (near > far)
                {
                    return null;
                }
            }
            return near;
        }
    }

    /// <summary>
    /// Empty here, with no mass, velocity or gravity; it only marks which collider pairs Simulate
    /// checks.
    /// </summary>
    public class Rigidbody : Component
    {
    }

    public class Collision
    {
        internal Collision(GameObject gameObject) => this.gameObject = gameObject;

        public GameObject gameObject { get; }
    }

    public struct RaycastHit
    {
        /// <summary>
        /// Only collider is filled here, unlike Unity's RaycastHit, which also gives point, normal
        /// and distance.
        /// </summary>
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() => SceneManager.Active<Collider>();

        // Ближайший активный коллайдер на луче, кроме того, в чьей коробке луч начинается
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (Collider collider in Colliders().Where(c => !c.Holds(origin)))
            {
                float? distance = collider.Hit(origin, direction.normalized);
                if (distance < nearest)
                {
                    nearest = distance.Value;
                    hitInfo.collider = collider;
                }
            }
            return hitInfo.collider != null;
        }

        // Шаг физики: пара, где хоть у одного Rigidbody, при начале пересечения получает
        // OnTriggerEnter (если один из них триггер) или OnCollisionEnter, при конце триггера OnTriggerExit
        public static void Simulate(float step)
        {
            // step is ignored here; no OnCollisionStay, OnTriggerStay or OnCollisionExit is sent,
            // and overlapping bodies are never pushed apart, unlike Unity.
            List<Collider> colliders = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null) || !a.Overlaps(b))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                    {
                        continue;
                    }
                    if (a.isTrigger || b.isTrigger)
                    {
                        Send(a, "OnTriggerEnter", b);
                        Send(b, "OnTriggerEnter", a);
                    }
                    else
                    {
                        Send(a, "OnCollisionEnter", new Collision(b.gameObject));
                        Send(b, "OnCollisionEnter", new Collision(a.gameObject));
                    }
                }
            }
            foreach ((Collider a, Collider b) in touching.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)))
            {
                if (a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    Send(a, "OnTriggerExit", b);
                    Send(b, "OnTriggerExit", a);
                }
            }
            touching = now;
        }

        static void Send(Collider to, string message, object argument)
        {
            foreach (MonoBehaviour script in to.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                PlayerLoop.Send(script, message, argument);
            }
        }
    }
}
