/*
 * Configures a GoCache with the interaction expression UI prefab path and scale 0.25.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 交互表情UI
    /// </summary>
    public class GoCacheInteractiveExpress : GoCache
    {
        public GoCacheInteractiveExpress ()
        {
            path = "Animation\\UI\\提示\\Interactive3Express.prefab";
            scale = 0.25f;
        }
    }
}
