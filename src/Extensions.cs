/*
 * Vector3 helpers that rebuild a vector with one or two components replaced, plus random helpers
 * that pick a list item or scatter a point across the XZ plane.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Extensions
{
    /// <summary>
    /// Keeps x and z and takes other's y.
    /// </summary>
    public static Vector3 XZ(this Vector3 v, Vector3 other)
    {
        return new Vector3(v.x, other.y, v.z);
    }

    public static Vector3 XY(this Vector3 v, float z)
    {
        return new Vector3(v.x, v.y, z);
    }

    public static Vector3 YZ(this Vector3 v, float x)
    {
        return new Vector3(x, v.y, v.z);
    }

    /// <summary>
    /// Default when empty.
    /// </summary>
    public static T RandomItem<T>(this IList<T> items)
    {
        if (items.Count == 0) return default(T);
        // The integer Random.Range excludes its upper bound, so the index runs from 0 to Count -
        // 1.
        return items[Random.Range(0, items.Count)];
    }

    public static Vector3 RandomizeXZ(this Vector3 v, float range)
    {
        // x and z each move independently within ±range, while y is kept.
        return new Vector3(v.x + Random.Range(-range, range), v.y, v.z + Random.Range(-range, range));
    }
}
