// Stand-in for the game's engine, which can't be had here: vectors, rotations and a transform
// hierarchy that really compute, handing the maths on to System.Numerics. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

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

        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public static Vector3 forward => new Vector3(0f, 0f, 1f);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
        public static Vector3 operator -(Vector3 a) => a * -1f;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
        public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        private const float Degrees = 180f / MathF.PI;
        public float x, y, z, w;

        public static Quaternion operator *(Quaternion a, Quaternion b) => (N.Quaternion)a * (N.Quaternion)b;
        public static Vector3 operator *(Quaternion q, Vector3 v) => N.Vector3.Transform(v, q);

        public void Normalize() => this = N.Quaternion.Normalize(this);

        /// <summary>
        /// Turns z degrees about z, then x about x, then y about y.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) =>
            N.Quaternion.CreateFromYawPitchRoll(y / Degrees, x / Degrees, z / Degrees);

        /// <summary>
        /// The angles that Euler turns back into this rotation, each from 0 to 360 degrees.
        /// </summary>
        public Vector3 eulerAngles => new Vector3(
            Angle(MathF.Asin(Math.Clamp(2f * (w * x - y * z), -1f, 1f))),
            Angle(MathF.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y))),
            Angle(MathF.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z))));

        private static float Angle(float radians) => (radians * Degrees + 360f) % 360f;

        /// <summary>
        /// Points +z along forward and +y towards upwards.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            var z = N.Vector3.Normalize(forward);
            var x = N.Vector3.Normalize(N.Vector3.Cross(upwards, z));
            var y = N.Vector3.Cross(z, x);
            return N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(
                x.X, x.Y, x.Z, 0f, y.X, y.Y, y.Z, 0f, z.X, z.Y, z.Z, 0f, 0f, 0f, 0f, 1f));
        }

        /// <summary>
        /// The shortest turn between two directions; opposite ones turn half round a square axis.
        /// </summary>
        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            var from = N.Vector3.Normalize(fromDirection);
            var to = N.Vector3.Normalize(toDirection);
            var dot = N.Vector3.Dot(from, to);
            if (dot > -0.99999f)
                return N.Quaternion.Normalize(new N.Quaternion(N.Vector3.Cross(from, to), 1f + dot));
            var axis = N.Vector3.Cross(MathF.Abs(from.X) < 0.9f ? N.Vector3.UnitX : N.Vector3.UnitY, from);
            return N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis), MathF.PI);
        }

        public static implicit operator N.Quaternion(Quaternion q) => new N.Quaternion(q.x, q.y, q.z, q.w);
        public static implicit operator Quaternion(N.Quaternion q) => new Quaternion { x = q.X, y = q.Y, z = q.Z, w = q.W };

        public override string ToString() => $"({x:F5}, {y:F5}, {z:F5}, {w:F5})";
    }

    public static class Mathf
    {
        public static float Round(float f) => (float)Math.Round(f);
    }

    public enum Space
    {
        Self
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Component
    {
        private Transform attachedTo;

        /// <summary>
        /// Setting it attaches this component to that transform.
        /// </summary>
        public Transform transform
        {
            get => attachedTo;
            set => (attachedTo = value).components.Add(this);
        }

        /// <summary>
        /// The components of type T on this transform and every transform below it, its own first.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => transform.Below().OfType<T>().ToArray();
    }

    /// <summary>
    /// A pose in a hierarchy, without scale. Setting parent keeps the local pose.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Component> components = new List<Component>();
        private readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = N.Quaternion.Identity;

        public Transform()
        {
            transform = this;
        }

        public Transform parent
        {
            get => parentTransform;
            set => (parentTransform = value).children.Add(this);
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            localRotation *= Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        internal IEnumerable<Component> Below() => components.Concat(children.SelectMany(child => child.Below()));

        private static Quaternion Inverse(Quaternion q) => N.Quaternion.Inverse(q);
    }
}
