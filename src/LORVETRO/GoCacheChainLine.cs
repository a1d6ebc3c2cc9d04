/*
 * Configures a GoCache with the chain effect prefab path and the 物理夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 锁链缓存
    /// </summary>
    public class GoCacheChainLine : GoCache
    {
        public GoCacheChainLine ()
        {
            path = "Animation\\特效\\锁链\\锁链.prefab";
            folder = ECacheFolder.物理夹;
        }
    }
}
