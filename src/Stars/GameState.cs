/*
 * Base state for the FSM. Each hook does nothing, update keeps the current state, and postEvent
 * returns the event's name as the next state.
 */
namespace Stars
{
    // 状态机 FSM_C 的状态：update/postEvent 返回下一个状态的名字，返回 null 或空串表示保持当前状态
    public class GameState
    {
        public virtual void start()
        {
        }

        public virtual void over()
        {
        }

        public virtual string update(float d)
        {
            return null;
        }

        // 默认：事件名就是要切换到的状态名
        public virtual string postEvent(FSMEvent_C evt)
        {
            return evt.name;
        }
    }
}
