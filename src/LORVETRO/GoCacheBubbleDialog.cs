/*
 * Configures a GoCache whose constructor sets only the path, to the bubble dialog prefab.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 冒泡框缓存
    /// </summary>
    public class GoCacheBubbleDialog : GoCache
    {
        public GoCacheBubbleDialog ()
        {
            path = "Animation\\UI\\BubbleDialog\\BubbleDialog.prefab";
        }
    }
}
