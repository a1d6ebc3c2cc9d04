/*
 * Configures a GoCache subclass with a prop prefab path in the 道具夹 cache folder, usePrefab set
 * false and a scale of 0.4.
 */
namespace LORVETRO
{
    /// <summary>
    /// 跟踪雷球
    /// </summary>
    public class GoCacheThunderTrackBall : GoCache
    {
        public GoCacheThunderTrackBall() : base()
        {
            path = "Prefabs\\Characters\\Prop\\跟踪雷球.prefab";
            folder = ECacheFolder.道具夹;
            usePrefab = false;
            scale = 0.4f;
        }
    }
}
