/*
 * Configures a GoCache subclass with a prop prefab path, the 角色夹 cache folder, usePrefab set false
 * and particle scale 1.5.
 */
namespace LORVETRO
{
    /// <summary>
    /// 僧兵剑气
    /// </summary>
    public class GoCacheSoheiJianQi : GoCache
    {
        public GoCacheSoheiJianQi() : base()
        {
            path = "Prefabs\\Characters\\Prop\\僧兵剑气.prefab";
            folder = ECacheFolder.角色夹;
            usePrefab = false;
            particleScale = 1.5f;
        }
    }
}
