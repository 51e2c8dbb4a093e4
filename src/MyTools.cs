using UnityEngine;

public static class MyTools
{
    /// <summary>
    /// The transform's local rotation as the Inspector shows it: each angle in (-180, 180], so a stored
    /// 310 reads -50.
    /// </summary>
    public static Vector3 GetInspectorRotationValueMethod(Transform transform)
    {
        Vector3 angles = transform.localEulerAngles;
        return new Vector3(InspectorAngle(angles.x), InspectorAngle(angles.y), InspectorAngle(angles.z));
    }

    private static float InspectorAngle(float angle)
    {
        angle %= 360;
        if (angle > 180)
        {
            return angle - 360;
        }
        return angle <= -180 ? angle + 360 : angle;
    }

    /// <summary>
    /// The point at t (0 to 1) on the quadratic Bezier curve from start to end with control point mid.
    /// </summary>
    public static Vector3 GetBezierPoint(float t, Vector3 start, Vector3 mid, Vector3 end)
    {
        return start * ((1 - t) * (1 - t)) + mid * (2 * t * (1 - t)) + end * (t * t);
    }
}
