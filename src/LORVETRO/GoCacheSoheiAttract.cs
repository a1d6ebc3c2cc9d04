/*
 * Configures a GoCache subclass with a particle prefab path, the 角色夹 cache folder and a particle
 * scale of 6.
 */
namespace LORVETRO
{
    /// <summary>
    /// 僧兵吸引
    /// </summary>
    public class GoCacheSoheiAttract : GoCache
    {
        public GoCacheSoheiAttract() : base()
        {
            path = "Animation\\特效\\Particle\\僧兵吸引.prefab";
            folder = ECacheFolder.角色夹;
            particleScale = 6f;
        }
    }
}
