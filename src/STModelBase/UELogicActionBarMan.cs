namespace Stars
{
    // 逻辑动作条管理（STModel 只持有它的引用，没有使用成员）
    public class UELogicActionBarMan
    {
    }
}
