/*
 * Subsystem that passes each update tick and every posted event to its FSM_C, which subclasses
 * must create and store in fsm_.
 */
namespace Stars
{
    // 以状态机 fsm_ 驱动游戏流程的子系统（GameStateSystem 的基类）
    public class GameLogic : IGameSubSystem
    {
        protected FSM_C fsm_;

        public virtual void init()
        {
        }

        public virtual void update(float deltaTime)
        {
            fsm_.update(deltaTime);
        }

        public void postEvt(FSMEvent_C evt)
        {
            fsm_.postEvt(evt);
        }
    }
}
