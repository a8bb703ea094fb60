// Заменитель математики движка Unity: Vector3, Quaternion (работу делает System.Numerics), Mathf, Color.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1f / magnitude) : new Vector3();
        public static Vector3 down => new Vector3(0f, -1f, 0f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        internal System.Numerics.Vector3 Numerics => new System.Numerics.Vector3(x, y, z);

        /// <summary>
        /// Here the numbers follow the current culture, so the decimal mark may differ; Unity
        /// formats Vector3 with the invariant culture.
        /// </summary>
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        private System.Numerics.Quaternion value;

        public static Quaternion identity => new Quaternion { value = System.Numerics.Quaternion.Identity };

        // Поворот, при котором вперёд (ось z) смотрит forward, а вверх остаётся ось y
        public static Quaternion LookRotation(Vector3 forward)
        {
            System.Numerics.Vector3 look = forward.normalized.Numerics;
            // A zero forward gives identity here silently; Unity also returns identity but logs
            // that the look rotation viewing vector is zero.
            if (look == System.Numerics.Vector3.Zero)
            {
                return identity;
            }
            System.Numerics.Vector3 right = System.Numerics.Vector3.Normalize(System.Numerics.Vector3.Cross(System.Numerics.Vector3.UnitY, look));
            System.Numerics.Vector3 up = System.Numerics.Vector3.Cross(look, right);
            System.Numerics.Matrix4x4 turn = new System.Numerics.Matrix4x4(
                right.X, right.Y, right.Z, 0,
                up.X, up.Y, up.Z, 0,
                look.X, look.Y, look.Z, 0,
                0, 0, 0, 1);
            return new Quaternion { value = System.Numerics.Quaternion.CreateFromRotationMatrix(turn) };
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            return new Quaternion { value = System.Numerics.Quaternion.Slerp(a.value, b.value, Math.Clamp(t, 0f, 1f)) };
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            System.Numerics.Vector3 turned = System.Numerics.Vector3.Transform(point.Numerics, rotation.value);
            return new Vector3(turned.X, turned.Y, turned.Z);
        }
    }

    public static class Mathf
    {
        public static float Round(float f) => MathF.Round(f);
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color green => new Color { g = 1, a = 1 };
    }
}
