namespace LORVETRO
{
    // 配置表行（*Table）的标记接口，由 ConfigDataManager 按 id 读取
    public interface IConfig
    {
    }
}
