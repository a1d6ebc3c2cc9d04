/*
 * Every member has an empty default body. An implementing class writes only the hooks it needs,
 * and the rest do nothing when called through the interface.
 */
namespace Stars
{
    // Game 驱动的子系统：由 Game.addObject 加入，随 Unity 消息调用；子系统只写它用到的成员，其余默认为空
    public interface IGameSubSystem
    {
        void init() { }
        void update(float deltaTime) { }
        void fixUpdate(float deltaTime) { }
        void lateUpdate(float deltaTime) { }
        void regEvent() { }
        void removeEvent() { }
        void onPause() { }
        void onResume() { }
        void resetWhenBackToLogin() { }
        void shutdown() { }
    }
}
