/*
 * Configures a GoCache whose constructor sets only the interaction confirm UI prefab path.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 交互确定UI
    /// </summary>
    public class GoCacheInteractiveOk : GoCache
    {
        public GoCacheInteractiveOk ()
        {
            path = "Animation\\UI\\提示\\InteractiveOk.prefab";
        }
    }
}
