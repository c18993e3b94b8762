// Stand-in for UnityEngine.LineRenderer (points, widths and colours kept; nothing is drawn), written from what src/ calls.
using System;

namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];

        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;

        public int positionCount
        {
            get => points.Length;
            set => Array.Resize(ref points, value);
        }

        public void SetPosition(int index, Vector3 position) => points[index] = position;

        public Vector3 GetPosition(int index) => points[index];

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }
}
