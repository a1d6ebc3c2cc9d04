/*
 * Configures a GoCache with the role-sized doll freeze particle prefab path and the 娃娃夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 可见角色大小的冰冻
    /// </summary>
    public class GoCacheDollFrozenRole : GoCache
    {
        public GoCacheDollFrozenRole ()
        {
            path = "Animation\\特效\\Particle\\娃娃冰冻.prefab";
            folder = ECacheFolder.娃娃夹;
        }
    }
}
