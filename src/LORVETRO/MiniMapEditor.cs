/*
 * Minimap settings edited in the inspector: per-level textures, points, map ids and size, plus a
 * scale shared across all levels. The behaviour's Start and Update do nothing.
 */
namespace LORVETRO
{
    using Stars;
    using UnityEngine;

    [System.Serializable]
    public class LevelMap
    {
        public Texture2D[] maps;
        public Vector3[] point;
        public float levelsize = 1.0f;
        public EGameMap[] mapid;
    }

    public class MiniMapEditor : MonoBehaviour
    {
        public LevelMap[] levels;
        void Start()
        {
            
        }
        public float alllevelsize = 1.0f;
        void Update()
        {
            
        }
    }
}
