// Stand-in for UnityEngine.Material and Shader: a material keeps its shader and the properties set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        private Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
        private Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        // a field-by-field copy (Instantiate) shares the tables until Own gives it its own
        private Material m_Owner;

        // a blank material asset (Resources.Load, prefab descriptions)
        private Material()
        {
            m_Owner = this;
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            m_Owner = this;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Vectors = new Dictionary<string, Vector4>(source.m_Vectors);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_Owner = this;
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetFloat(string name, float value)
        {
            Own();
            m_Floats[name] = value;
        }

        public float GetFloat(string name)
        {
            Own();
            m_Floats.TryGetValue(name, out float value);
            return value;
        }

        public void SetColor(string name, Color value)
        {
            Own();
            m_Colors[name] = value;
        }

        public Color GetColor(string name)
        {
            Own();
            m_Colors.TryGetValue(name, out Color value);
            return value;
        }

        public void SetVector(string name, Vector4 value)
        {
            Own();
            m_Vectors[name] = value;
        }

        public void SetTexture(string name, Texture value)
        {
            Own();
            m_Textures[name] = value;
        }

        /// <summary>
        /// Every getter and setter calls this first, so a copy still sharing another material's
        /// tables splits them off before any read or write, and its properties end up independent
        /// as after Unity's Instantiate.
        /// </summary>
        private void Own()
        {
            if (!ReferenceEquals(m_Owner, this))
            {
                m_Floats = new Dictionary<string, float>(m_Floats);
                m_Colors = new Dictionary<string, Color>(m_Colors);
                m_Vectors = new Dictionary<string, Vector4>(m_Vectors);
                m_Textures = new Dictionary<string, Texture>(m_Textures);
                m_Owner = this;
            }
        }
    }

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        // no shader ships: any name gives one shader object of that name
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out Shader shader) || shader == null)
            {
                shader = new Shader();
                shader.name = name;
                shaders[name] = shader;
            }
            return shader;
        }
    }
}
