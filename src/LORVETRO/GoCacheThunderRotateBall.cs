/*
 * Configures a GoCache subclass with a prop prefab path in the 道具夹 cache folder and usePrefab set
 * false, nothing else overridden.
 */
namespace LORVETRO
{
    /// <summary>
    /// 旋转雷球
    /// </summary>
    public class GoCacheThunderRotateBall : GoCache
    {
        public GoCacheThunderRotateBall() : base()
        {
            path = "Prefabs\\Characters\\Prop\\旋转雷球.prefab";
            folder = ECacheFolder.道具夹;
            usePrefab = false;
        }
    }
}
