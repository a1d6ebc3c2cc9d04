namespace Stars
{
    // 网络系统：单机游戏不连网，无事可做
    public class NetSystem : IGameSubSystem
    {
    }
}
