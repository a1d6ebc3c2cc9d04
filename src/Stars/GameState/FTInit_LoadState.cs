/*
 * Checks whether Game is ready on every update and returns an empty name to stay until it is, then
 * moves to "Login". Every event is ignored.
 */
using LORVETRO;
using Stars;

// 加载：等游戏数据与服务（GameInitComplete 创建）就绪后进入登录
public class FTInit_LoadState : GameState
{
    public override string update(float d)
    {
        if (Game.Get().isReady())
        {
            return "Login";
        }
        return "";
    }

    public override string postEvent(FSMEvent_C evt)
    {
        return "";
    }
}
