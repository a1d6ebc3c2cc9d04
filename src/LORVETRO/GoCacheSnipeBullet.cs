/*
 * Configures a GoCache with the sniper bullet effect prefab path and the 道具夹 folder.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 狙击子弹缓存
    /// </summary>
    public class GoCacheSnipeBullet : GoCache
    {
        public GoCacheSnipeBullet ()
        {
            path = "Animation\\特效\\射击\\狙击子弹.prefab";
            folder = ECacheFolder.道具夹;
        }
    }
}
