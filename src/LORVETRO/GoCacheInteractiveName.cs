/*
 * Configures a GoCache with the interaction name UI prefab path and scale 0.005.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 交互名UI
    /// </summary>
    public class GoCacheInteractiveName : GoCache
    {
        public GoCacheInteractiveName ()
        {
            path = "Animation\\UI\\提示\\Interactive4Name.prefab";
            scale = 0.005f;
        }
    }
}
