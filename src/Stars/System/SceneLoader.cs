using UnityEngine;

namespace Stars
{
    // 场景切换：退出当前场景状态，异步加载新场景，加载完成后 OnLoadEnd，之后每帧 OnUpdate
    public class SceneLoader : SingletonNewFirst<SceneLoader>, IGameSubSystem
    {
        private LORVETRO.ISceneState current_;
        private AsyncOperation loadOperation_;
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
            loadOperation_ = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scene.SceneResource);
        }

        public void update(float deltaTime)
        {
            if (current_ == null)
            {
                return;
            }
            if (!loaded_)
            {
                if (loadOperation_.isDone)
                {
                    loaded_ = true;
                    current_.OnLoadEnd();
                }
                return;
            }
            current_.OnUpdate();
        }

        public void init() { }
        public void fixUpdate(float deltaTime) { }
        public void lateUpdate(float deltaTime) { }
        public void regEvent() { }
        public void removeEvent() { }
        public void onPause() { }
        public void onResume() { }
        public void resetWhenBackToLogin() { }
        public void shutdown() { }
    }
}
