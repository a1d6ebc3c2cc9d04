/*
 * Configures a GoCache with the Robel triangle range prefab path, the 罗贝尔夹 folder and scale 2.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 罗贝尔三角范围缓存
    /// </summary>
    public class GoCacheRobelTrangleRange : GoCache
    {
        public GoCacheRobelTrangleRange ()
        {
            path = "Animation\\特效\\三角范围\\三角范围.prefab";
            folder = ECacheFolder.罗贝尔夹;
            scale = 2;
        }
    }
}
