/*
 * Plain data passed to load callbacks; Entity.SendModelLoaded fills all three properties and sets
 * IsAllLoaded exactly when LoadType is ENTITY.
 */
namespace Stars
{
    // 实体加载消息：哪一类部件、哪个资源加载完成，是否整个实体都已加载
    public class STEntityMessageParam
    {
        // 资源路径
        public string Path
        {
            get;
            set;
        }

        // 部件类型；ENTITY 表示整个实体
        public STMODEL_TYPE LoadType
        {
            get;
            set;
        }

        public bool IsAllLoaded
        {
            get;
            set;
        }
    }

    // 实体加载消息的回调
    public delegate void STEntityLoadedDelegate(STEntityMessageParam param);
}
