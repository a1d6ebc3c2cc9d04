/*
 * Keeps the current scene state. ChangeScene exits the old state, enters the new one and starts
 * loading its scene resource; update forwards to OnUpdate only after that load has completed.
 */
using UnityEngine;

namespace Stars
{
    // 场景切换：退出当前场景状态，异步加载新场景，加载完成时（新场景的 Start 之前）OnLoadEnd，之后每帧 OnUpdate
    public class SceneLoader : SingletonNewFirst<SceneLoader>, IGameSubSystem
    {
        private LORVETRO.ISceneState current_;
        private bool loaded_;

        public void ChangeScene(LORVETRO.ISceneState scene)
        {
            if (current_ != null)
            {
                current_.OnExit();
            }
            current_ = scene;
            loaded_ = false;
            current_.OnEnter();
            AsyncOperation loadOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scene.SceneResource);
            loadOperation.completed += op =>
            {
                // A later ChangeScene replaces current_. The completion of a superseded load is
                // then ignored and never marks the newer scene as loaded.
                if (current_ == scene)
                {
                    loaded_ = true;
                    scene.OnLoadEnd();
                }
            };
        }

        public void update(float deltaTime)
        {
            if (current_ == null || !loaded_)
            {
                return;
            }
            current_.OnUpdate();
        }
    }
}
