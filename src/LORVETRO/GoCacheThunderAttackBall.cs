/*
 * Configures a GoCache subclass with a prop prefab path in the 道具夹 cache folder and usePrefab set
 * false, nothing else overridden.
 */
namespace LORVETRO
{
    /// <summary>
    /// 攻击雷球
    /// </summary>
    public class GoCacheThunderAttackBall : GoCache
    {
        public GoCacheThunderAttackBall() : base()
        {
            path = "Prefabs\\Characters\\Prop\\攻击雷球.prefab";
            folder = ECacheFolder.道具夹;
            usePrefab = false;
        }
    }
}
