/*
 * Configures a GoCache subclass with a particle prefab path in the 物理夹 cache folder and a scale of
 * 2 for its objects.
 */
namespace LORVETRO
{
    /// <summary>
    /// 雷电护盾
    /// </summary>
    public class GoCacheThunderShield : GoCache
    {
        public GoCacheThunderShield() : base()
        {
            path = "Animation\\特效\\Particle\\FireShield.prefab";
            folder = ECacheFolder.物理夹;
            scale = 2f;
        }
    }
}
