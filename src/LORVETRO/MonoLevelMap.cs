/*
 * Attaches a single serializable LevelMap to a scene object.
 */
namespace LORVETRO
{
    using Stars;
    using UnityEngine;

    public class MonoLevelMap : MonoBehaviour
    {
        public LevelMap map;
    }
}
