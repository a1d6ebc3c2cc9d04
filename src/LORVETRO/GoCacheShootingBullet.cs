/*
 * Configures a GoCache with the bullet prop prefab path, the 道具夹 folder, usePrefab cleared and
 * scale 0.4.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 子弹缓存
    /// </summary>
    public class GoCacheShootingBullet : GoCache
    {
        public GoCacheShootingBullet ()
        {
            path = "Prefabs\\Characters\\Prop\\子弹.prefab";
            folder = ECacheFolder.道具夹;
            usePrefab = false;
            scale = 0.4f;
        }
    }
}
