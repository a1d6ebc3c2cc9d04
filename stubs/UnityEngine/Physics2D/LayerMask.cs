// Stand-in for UnityEngine.LayerMask: a bit mask of layers, and the project's layer names (read from data/).
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public struct LayerMask
    {
        // The project's layer names, by number (data/Layers.json: an array, "" for an unnamed layer).
        static string[] s_Layers;

        int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        public static int NameToLayer(string layerName)
        {
            if (s_Layers == null)
            {
                s_Layers = JsonSerializer.Deserialize<string[]>(File.ReadAllText(Path.Combine(Host.DataPath, "Layers.json")));
            }
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(s_Layers, layerName);
        }
    }
}
