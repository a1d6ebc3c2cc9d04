/*
 * Configures a GoCache with the Kian rotation particle prefab path and the 角色夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 奇恩旋转缓存
    /// </summary>
    public class GoCacheKianRotate : GoCache
    {
        public GoCacheKianRotate ()
        {
            path = "Animation\\特效\\Particle\\奇恩旋转.prefab";
            folder = ECacheFolder.角色夹;
        }
    }
}
