// A plain stand-in for the Unity engine, not Unity's code: the members that src/ and example/ call, in Unity's conventions.
using System;
using System.Collections.Generic;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

public class Object
{
    /// <summary>
    /// This is true for any non-null reference here, whereas Unity's version also gives false for a
    /// destroyed object.
    /// </summary>
    public static implicit operator bool(Object o) => o is not null;

    // The host sends Unity's messages through this.
    public void SendMessage(string methodName) =>
        GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
}

public class GameObject : Object
{
    public Transform transform { get; }

    public GameObject() => transform = AddComponent<Transform>();

    /// <summary>
    /// Unity calls Awake at once and lets GetComponent find the new component; this stub does
    /// neither, so the host sends Awake itself.
    /// </summary>
    public T AddComponent<T>() where T : Component, new() => new T { gameObject = this };
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
}

public class MonoBehaviour : Component { }

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 up => rotation * Vector3.up;
    public Vector3 right => rotation * Vector3.right;
}

public class Camera : Component
{
    // The one made last: a new scene replaces the old.
    public static Camera main { get; private set; }

    /// <summary>
    /// Unity picks Camera.main by the MainCamera tag instead.
    /// </summary>
    public Camera() => main = this;
}

public class Animator : Component
{
    public readonly Dictionary<string, object> Parameters = new();
    public string State { get; private set; }

    public void Play(string stateName) => State = stateName;
    /// <summary>
    /// Any name is stored here, whereas Unity only sets parameters that the controller defines and
    /// warns otherwise.
    /// </summary>
    public void SetBool(string name, bool value) => Parameters[name] = value;
    public void SetFloat(string name, float value) => Parameters[name] = value;
}

public class Collider : Component { }

public class SphereCollider : Collider
{
    public float radius = 0.5f;

    public SphereCollider() => Physics.Colliders.Add(this);
}

public struct RaycastHit
{
    public float distance;
    public Collider collider;
}

public struct LayerMask
{
    private int value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    public static implicit operator int(LayerMask mask) => mask.value;
}

public enum QueryTriggerInteraction { Ignore }

public static class Physics
{
    // Every sphere collider made; a new scene clears it.
    public static readonly List<SphereCollider> Colliders = new();

    // The sphere touches a collider where |origin + t d - center| = radius + its radius.
    public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results,
        float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
    {
        // The layerMask and queryTriggerInteraction arguments are ignored, and only sphere
        // colliders are tested; Unity filters by both and hits every collider type.
        N.Vector3 d = N.Vector3.Normalize(direction);
        int count = 0;
        foreach (SphereCollider collider in Colliders)
        {
            N.Vector3 m = origin - collider.transform.position;
            float reach = radius + collider.radius, b = N.Vector3.Dot(m, d), c = m.LengthSquared() - reach * reach;
            if (count == results.Length || (c > 0 && (b > 0 || b * b < c)))
            {
                continue;
            }
            float distance = c > 0 ? -b - MathF.Sqrt(b * b - c) : 0f;
            if (distance <= maxDistance)
            {
                results[count++] = new RaycastHit { distance = distance, collider = collider };
            }
        }
        return count;
    }
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static Vector2 zero => default;
    public override string ToString() => $"({x:F2}, {y:F2})";
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 forward => new Vector3(0f, 0f, 1f);
    public static Vector3 up => new Vector3(0f, 1f, 0f);
    public static Vector3 right => new Vector3(1f, 0f, 0f);
    public static implicit operator N.Vector3(Vector3 v) => new N.Vector3(v.x, v.y, v.z);
    public static implicit operator Vector3(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => N.Vector3.Add(a, b);
    public static Vector3 operator -(Vector3 a, Vector3 b) => N.Vector3.Subtract(a, b);
    public static Vector3 operator -(Vector3 a) => N.Vector3.Negate(a);
    public static Vector3 operator *(Vector3 a, float d) => N.Vector3.Multiply(a, d);
    public static Vector3 Cross(Vector3 a, Vector3 b) => N.Vector3.Cross(a, b);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => N.Vector3.Lerp(a, b, Mathf.Clamp01(t));
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    private N.Quaternion q;

    public static implicit operator Quaternion(N.Quaternion q) => new Quaternion { q = q };
    public static Quaternion identity => N.Quaternion.Identity;

    // About z, then x, then y.
    public static Quaternion Euler(float x, float y, float z) =>
        N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad);

    public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

    // CreateWorld looks down -forward.
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) =>
        N.Quaternion.CreateFromRotationMatrix(N.Matrix4x4.CreateWorld(N.Vector3.Zero, -forward, upwards));

    public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => N.Quaternion.Slerp(a.q, b.q, Mathf.Clamp01(t));
    public static Quaternion operator *(Quaternion a, Quaternion b) => a.q * b.q;
    public static Vector3 operator *(Quaternion rotation, Vector3 point) => N.Vector3.Transform(point, rotation.q);
}

public static class Mathf
{
    public const float Infinity = float.PositiveInfinity;
    public const float Deg2Rad = MathF.PI / 180f;

    public static float Abs(float f) => MathF.Abs(f);
    public static float Exp(float power) => MathF.Exp(power);
    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    public static float Clamp01(float value) => Clamp(value, 0f, 1f);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    public static float InverseLerp(float a, float b, float value) => a != b ? Clamp01((value - a) / (b - a)) : 0f;
}

public static class Time
{
    /// <summary>
    /// The host sets this here, whereas in Unity it is read-only and measured each frame.
    /// </summary>
    public static float deltaTime;
}

public enum CursorLockMode { None, Locked }

public static class Cursor
{
    public static CursorLockMode lockState;
    public static bool visible = true;
}

public class Texture2D : Object { }

public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
public class HideInInspectorAttribute : Attribute { }
public class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } }
