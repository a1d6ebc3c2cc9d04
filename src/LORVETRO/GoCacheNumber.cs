/*
 * Configures a GoCache with the number UI prefab path, the UI夹 folder and scale 0.5.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 数字缓存
    /// </summary>
    public class GoCacheNumber : GoCache
    {
        public GoCacheNumber ()
        {
            path = "Animation\\UI\\数字\\数字.prefab";
            folder = ECacheFolder.UI夹;
            scale = 0.5f;
        }
    }
}
