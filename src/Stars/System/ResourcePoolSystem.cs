namespace Stars
{
    // 资源池系统：对象缓存由 GoCacheService 负责，这里无事可做
    public class ResourcePoolSystem : IGameSubSystem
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
