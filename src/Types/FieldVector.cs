/*
 * A polar offset around a centre point in the XY plane, with the angle measured in radians from +Y
 * toward +X. ToField converts a point to this form, and ToVector3 converts it back with z set to
 * 0.
 */
using UnityEngine;

namespace Assets.Scripts.Types
{
    public struct FieldVector
    {
        public float distance;
        public float angle;

        public Vector3 ToVector3(Vector3 center)
        {
            return new Vector3(center.x + Mathf.Sin(angle)*distance,
                                center.y + Mathf.Cos(angle)*distance,0);
        }
        public static FieldVector ToField(Vector3 center,Vector3 pos)
        {
            // For example, a point one unit right of the centre gives distance 1 and angle π/2,
            // and ToVector3 turns that back into centre + (1, 0, 0).
            return new FieldVector(){ distance=(pos - center).magnitude, angle=Mathf.Atan2(pos.x - center.x, pos.y - center.y)};
        }
    }
}
