namespace Stars
{
    // 任务系统：游戏的任务流程由 TrackMgr 管理，这里无事可做
    public class TaskSystem : IGameSubSystem
    {
    }
}
