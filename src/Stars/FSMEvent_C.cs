/*
 * Named event that FSM_C.postEvt passes to the current state's postEvent.
 */
namespace Stars
{
    // 发给状态机的事件
    public class FSMEvent_C
    {
        public string name;

        public FSMEvent_C(string name)
        {
            this.name = name;
        }
    }
}
