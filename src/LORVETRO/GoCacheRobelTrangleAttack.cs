/*
 * Configures a GoCache with the Robel triangle attack prefab path and the 罗贝尔夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 罗贝尔三角攻击缓存
    /// </summary>
    public class GoCacheRobelTrangleAttack : GoCache
    {
        public GoCacheRobelTrangleAttack ()
        {
            path = "Animation\\特效\\三角攻击\\三角攻击.prefab";
            folder = ECacheFolder.罗贝尔夹;
        }
    }
}
