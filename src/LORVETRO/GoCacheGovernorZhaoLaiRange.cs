/*
 * Configures a GoCache with the thunder summon range prefab path, the 角色夹 folder and scale 2.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 雷电招来范围缓存
    /// </summary>
    public class GoCacheGovernorZhaoLaiRange : GoCache
    {
        public GoCacheGovernorZhaoLaiRange ()
        {
            path = "Animation\\特效\\雷电招来范围\\雷电招来范围.prefab";
            folder = ECacheFolder.角色夹;
            scale = 2;
        }
    }
}
