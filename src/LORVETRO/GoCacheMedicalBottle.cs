/*
 * Configures a GoCache with the medicine bottle prefab path and the 道具夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 药瓶缓存
    /// </summary>
    public class GoCacheMedicalBottle : GoCache
    {
        public GoCacheMedicalBottle ()
        {
            path = "Animation\\特效\\药瓶\\药瓶.prefab";
            folder = ECacheFolder.道具夹;
        }
    }
}
