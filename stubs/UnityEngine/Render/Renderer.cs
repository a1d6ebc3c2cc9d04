// Stand-in for UnityEngine.Renderer and its kinds (sprite, mesh, skinned mesh, line, trail, particles): they hold their values and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool m_Enabled = true;
        private Material[] m_Materials = new Material[0];
        // which of m_Materials are this renderer's own copies
        private bool[] m_Instanced = new bool[0];

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool castShadows { get; set; } = true;
        public bool receiveShadows { get; set; } = true;

        // Unity hands out a copy of the array
        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set
            {
                m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
                m_Instanced = new bool[m_Materials.Length];
            }
        }

        // the renderer's own copy of its first material (a default one if it has none)
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0)
                {
                    Material standard = new Material(Shader.Find("Standard"));
                    standard.name = "Default-Material";
                    sharedMaterials = new Material[] { standard };
                }
                Instance(0);
                return m_Materials[0];
            }
            set
            {
                if (m_Materials.Length == 0)
                {
                    sharedMaterials = new Material[1];
                }
                m_Materials[0] = value;
                m_Instanced[0] = true;
            }
        }

        public void GetMaterials(List<Material> m)
        {
            m.Clear();
            for (int i = 0; i < m_Materials.Length; i++)
            {
                Instance(i);
                m.Add(m_Materials[i]);
            }
        }

        private void Instance(int i)
        {
            if (!m_Instanced[i] && m_Materials[i] != null)
            {
                Material copy = new Material(m_Materials[i]);
                copy.name = m_Materials[i].name + " (Instance)";
                m_Materials[i] = copy;
            }
            m_Instanced[i] = true;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = new Vector3[0];

        public int positionCount
        {
            get { return m_Positions.Length; }
            set
            {
                Vector3[] positions = new Vector3[value];
                System.Array.Copy(m_Positions, positions, System.Math.Min(value, m_Positions.Length));
                m_Positions = positions;
            }
        }

        public void SetPosition(int index, Vector3 position)
        {
            m_Positions[index] = position;
        }

        public void SetPositions(Vector3[] positions)
        {
            System.Array.Copy(positions, m_Positions, System.Math.Min(positions.Length, m_Positions.Length));
        }

        public int GetPositions(Vector3[] positions)
        {
            int count = System.Math.Min(positions.Length, m_Positions.Length);
            System.Array.Copy(m_Positions, positions, count);
            return count;
        }
    }

    public class TrailRenderer : Renderer
    {
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        // the trail has no points to remove
        public void Clear()
        {
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
    }
}
