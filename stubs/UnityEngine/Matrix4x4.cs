// Stand-in for UnityEngine.Matrix4x4 (engine maths), written from what src/ calls.
namespace UnityEngine
{
    public struct Matrix4x4
    {
        /// <summary>
        /// Only seven of Unity's sixteen entries exist, enough for Ortho results.
        /// </summary>
        public float m00, m03, m11, m13, m22, m23, m33;

        public static Matrix4x4 identity => new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f };

        public static Matrix4x4 Ortho(float left, float right, float bottom, float top, float zNear, float zFar)
        {
            var m = identity;
            m.m00 = 2f / (right - left);
            m.m11 = 2f / (top - bottom);
            m.m22 = -2f / (zFar - zNear);
            m.m03 = -(right + left) / (right - left);
            m.m13 = -(top + bottom) / (top - bottom);
            m.m23 = -(zFar + zNear) / (zFar - zNear);
            return m;
        }
    }
}
