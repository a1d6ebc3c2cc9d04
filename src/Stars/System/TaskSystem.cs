namespace Stars
{
    // 任务系统：游戏的任务流程由 TrackMgr 管理，这里无事可做
    public class TaskSystem : IGameSubSystem
    {
        public void init() { }
        public void update(float deltaTime) { }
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
