/*
 * Plain state for a skill entry: the skill (none by default), attribute, level, strengthen count
 * and flags, plus an icon name that starts as null.
 */
namespace LORVETRO
{
	public class UIInteractiveSkill : UIInteractiveItem
	{
		public ERoleState skill = ERoleState.none;
		public bool available { get; set; } //技能是否可用 
		public bool strengthenable { get; set; } //是否可升级 
		public bool unlocked { get; set; } //是否进行了升级 
		public EShiLingAttribute attribute = EShiLingAttribute.normal;
		public int level; //等级 
		public int strengthenCount; //强化次数 
		public string iconName { get; set; } = null; // 图集名称
		public bool checkLevel; //是否检查等级
	}
}
