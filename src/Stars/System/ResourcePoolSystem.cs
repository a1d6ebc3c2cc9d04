namespace Stars
{
    // 资源池系统：对象缓存由 GoCacheService 负责，这里无事可做
    public class ResourcePoolSystem : IGameSubSystem
    {
    }
}
