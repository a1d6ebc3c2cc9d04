/*
 * Configures a GoCache with the interaction tip UI prefab path and scale 0.4.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 交互提示UI
    /// </summary>
    public class GoCacheInteractiveTip : GoCache
    {
        public GoCacheInteractiveTip ()
        {
            path = "Animation\\UI\\提示\\Interactive1Tip.prefab";
            scale = 0.4f;
        }
    }
}
