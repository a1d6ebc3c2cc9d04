
namespace LORVETRO
{
    /// <summary>
    /// 物品交互可交互 因逻辑较为简洁抛弃规整的脚本更新结构
    /// </summary>
    public class UIInteractiveItem : UIInteractive
    {
        /// <summary>
        /// 物品类型
        /// </summary>
        public EItemType itemType;
        /// <summary>
        /// 数量
        /// </summary>
        public int num;

        public EBusinessManItemType businessManItemType;

        /// <summary>
        /// Set when the item fills the current slot, sits in the pocket, or is an equipped
        /// ornament. It decides equip versus unequip.
        /// </summary>
        public bool choosed;
        /// <summary>
        /// 以装备
        /// </summary>
        public bool equiped;
        /// <summary>
        /// 表单数据
        /// </summary>
        public ItemTable itemTable;
        /// <summary>
        /// 交易角色
        /// </summary>
        public int dealCharacter;
    }
}
