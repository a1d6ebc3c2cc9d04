/*
 * Configures a GoCache with the flower-flow range prefab path and the 罗贝尔夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 花流范围缓存
    /// </summary>
    public class GoCacheRobelHuaLiuRange : GoCache
    {
        public GoCacheRobelHuaLiuRange ()
        {
            path = "Animation\\特效\\花流范围\\花流范围.prefab";
            folder = ECacheFolder.罗贝尔夹;
        }
    }
}
