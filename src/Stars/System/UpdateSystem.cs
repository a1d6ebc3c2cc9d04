/*
 * init copies the setup config's versionId into the static ResourceVersion, which is null until
 * init runs.
 */
namespace LORVETRO
{
    // 热更新系统：没有更新服务器，资源版本即安装包自带资源的版本（应用版本）
    public class UpdateSystem : Stars.IGameSubSystem
    {
        public static string ResourceVersion;

        public void init()
        {
            ResourceVersion = FTConfig.setupConfig.versionId;
        }
    }
}
