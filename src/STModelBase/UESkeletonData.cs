/*
 * Component data block fixed to the SKELETON type; it adds nothing to its base class.
 */
namespace Stars
{
    // 模型数据块里的骨骼部分（STModelData 先加载它，再加载其余部件）
    public class UESkeletonData : STModelCompData
    {
        public UESkeletonData()
            : base(STMODEL_TYPE.SKELETON)
        {
        }
    }
}
