namespace Stars
{
    // 网络系统：单机游戏不连网，无事可做
    public class NetSystem : IGameSubSystem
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
