/*
 * Configures a GoCache with the Robel flower-flow effect prefab path and the 罗贝尔夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 罗贝尔花流缓存
    /// </summary>
    public class GoCacheRobelHuaLiuAttack : GoCache
    {
        public GoCacheRobelHuaLiuAttack ()
        {
            path = "Animation\\特效\\花流特效\\花流特效.prefab";
            folder = ECacheFolder.罗贝尔夹;
        }
    }
}
