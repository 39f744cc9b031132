// Stand-in for Unity's math types; a rotation is kept as Euler angles.
using System;

namespace UnityEngine;

public struct Vector2(float x, float y) { public float x = x, y = y; }

public struct Vector3(float x, float y, float z) {
    public float x = x, y = y, z = z;
    public static Vector3 zero => new Vector3(0f, 0f, 0f);
    public static Vector3 one => new Vector3(1f, 1f, 1f);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    public override string ToString() => "(" + Object.F(x) + ", " + Object.F(y) + ")";
}

public struct Quaternion {
    public Vector3 eulerAngles;
    public static Quaternion identity => new Quaternion();
    public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    /// <summary>
    /// Interpolates the Euler angles one by one, so 350 to 10 degrees passes through 180; Unity's
    /// Quaternion.Lerp takes the short 20-degree way.
    /// </summary>
    public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new Quaternion { eulerAngles = Vector3.Lerp(a.eulerAngles, b.eulerAngles, t) };
}

public struct Color(float r, float g, float b, float a) {
    public float r = r, g = g, b = b, a = a;
    public static Color white => new Color(1f, 1f, 1f, 1f);
}

public static class Mathf { public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f); }
public static class Random { public static float Range(float min, float max) => min + (float)System.Random.Shared.NextDouble() * (max - min); }
