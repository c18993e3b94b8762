// Stand-in for UnityEngine.Texture (size and filter kept; pixels held in memory), written from what src/ calls.
using System;

namespace UnityEngine
{
    /// <summary>
    /// FilterMode lacks Unity's Trilinear, and Texture lacks Unity's wrapMode and anisoLevel.
    /// </summary>
    public enum FilterMode { Point, Bilinear }

    public class Texture : Object
    {
        internal Color[] pixels = new Color[0];

        public int width { get; internal set; }
        public int height { get; internal set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;

        internal void SetSize(int w, int h)
        {
            width = w;
            height = h;
            pixels = new Color[w * h];
        }

        internal Color Pixel(int x, int y)
        {
            return x >= 0 && y >= 0 && x < width && y < height ? pixels[y * width + x] : Color.clear;
        }

        internal void CopyScaled(Texture source, int x0, int y0, int w, int h)
        {
            if (source == null || w <= 0 || h <= 0)
            {
                return;
            }
            for (int y = Math.Max(0, y0); y < Math.Min(height, y0 + h); y++)
            {
                for (int x = Math.Max(0, x0); x < Math.Min(width, x0 + w); x++)
                {
                    pixels[y * width + x] = source.Pixel((x - x0) * source.width / w, (y - y0) * source.height / h);
                }
            }
        }
    }
}
