/*
 * Base for scene states that SceneLoader drives. When loading ends, it derives a scene type from
 * SceneName and starts that type's manager; on exit it shuts the manager down.
 */
using System;

namespace LORVETRO
{
    // 场景状态（虽以 I 开头，是抽象类）：由 SceneLoader 切换；加载完成后运行本场景的 SceneManager，退出时关闭它
    public abstract class ISceneState
    {
        public string SceneName { get; protected set; }
        public string SceneResource { get; protected set; }

        private SceneManager sceneManager_;

        public virtual void OnEnter()
        {
        }

        public virtual void OnLoadEnd()
        {
            // SceneName "MainScene" -> SceneType.Main
            SceneType sceneType;
            // Replace removes every "Scene" in the name, and TryParse is case-sensitive. If
            // parsing fails, no manager is created and OnExit has nothing to shut down. A subclass
            // that overrides OnLoadEnd or OnExit must call the base to keep this lifecycle.
            if (Enum.TryParse(SceneName.Replace("Scene", ""), out sceneType))
            {
                sceneManager_ = SceneManagerFactory.CreateSceneManager(sceneType);
                sceneManager_.Init();
            }
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnExit()
        {
            if (sceneManager_ != null)
            {
                sceneManager_.ShutDown();
                sceneManager_ = null;
            }
        }
    }
}
