// Stand-in for the Unity engine (UnityEngine): Material and Shader. A material keeps the values set on it
// by property name; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static int globalMaximumLOD = int.MaxValue;
        public int maximumLOD = int.MaxValue;
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;

        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        // A blank material, as a missing asset loads.
        public Material() : this((Shader)null) { }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            name = source.name;
            foreach (KeyValuePair<string, Color> p in source.colors) colors[p.Key] = p.Value;
            foreach (KeyValuePair<string, Vector4> p in source.vectors) vectors[p.Key] = p.Value;
            foreach (KeyValuePair<string, float> p in source.floats) floats[p.Key] = p.Value;
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        // A property exists once a value has been set under its name.
        public bool HasProperty(string name)
        {
            // Unity answers from the shader instead, true for any property it declares, set or
            // not.
            return colors.ContainsKey(name) || vectors.ContainsKey(name) || floats.ContainsKey(name);
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
            vectors.Remove(name);
        }

        public Color GetColor(string name)
        {
            Color c;
            if (colors.TryGetValue(name, out c)) return c;
            Vector4 v;
            if (vectors.TryGetValue(name, out v)) return new Color(v.x, v.y, v.z, v.w);
            return Color.white;
        }

        public void SetVector(string name, Vector4 value)
        {
            vectors[name] = value;
            colors.Remove(name);
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
    }
}
