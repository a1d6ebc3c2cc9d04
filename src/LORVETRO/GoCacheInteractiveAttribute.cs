/*
 * Configures a GoCache with the interaction attribute UI prefab path and scale 0.25, folder unset.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 交互属性UI
    /// </summary>
    public class GoCacheInteractiveAttribute : GoCache
    {
        public GoCacheInteractiveAttribute ()
        {
            path = "Animation\\UI\\提示\\Interactive2Attribute.prefab";
            scale = 0.25f;
        }
    }
}
