// Stand-in for UnityEngine.Material (properties kept by name; nothing is drawn), written from what src/ calls.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, object> props;

        public Shader shader { get; set; }
        /// <summary>
        /// This reads -1 until it is set, whereas Unity reports the shader's own queue while the
        /// material keeps the shader default.
        /// </summary>
        public int renderQueue { get; set; } = -1;

        public Material(Shader shader)
        {
            this.shader = shader;
            props = new Dictionary<string, object>();
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            renderQueue = source.renderQueue;
            props = new Dictionary<string, object>(source.props);
            name = source.name;
        }

        public Color color
        {
            get => props.TryGetValue("_Color", out object v) ? (Color)v : Color.white;
            set => SetColor("_Color", value);
        }

        public Texture mainTexture
        {
            get => GetTexture("_MainTex");
            set => SetTexture("_MainTex", value);
        }

        public void SetColor(string name, Color value) => props[name] = value;

        public Color GetColor(string name) => props.TryGetValue(name, out object v) ? (Color)v : Color.clear;

        public void SetFloat(string name, float value) => props[name] = value;

        public float GetFloat(string name) => props.TryGetValue(name, out object v) ? (float)v : 0f;

        public void SetTexture(string name, Texture value) => props[name] = value;

        public Texture GetTexture(string name) => props.TryGetValue(name, out object v) ? (Texture)v : null;
    }
}
