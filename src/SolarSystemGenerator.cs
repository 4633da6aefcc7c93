using UnityEngine;

/// <summary>
/// Geometry helpers for laying out solar systems.
/// </summary>
public class SolarSystemGenerator
{
    /// <summary>
    /// The angle in degrees from v1 to v2, positive when it turns anticlockwise seen along -n.
    /// </summary>
    public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
    {
        return Mathf.Atan2(Vector3.Dot(n, Vector3.Cross(v1, v2)), Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
    }
}
