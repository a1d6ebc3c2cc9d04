/*
 * Lantern skill entry that can nest further entries of the same type in children, forming a tree.
 * Its attribute defaults to normal.
 */
using System.Collections.Generic;

namespace LORVETRO
{
	/// <summary>
	/// 灯笼技能素材
	/// </summary>
	public class UIInteractiveToriSkill : UIInteractiveItem
	{
		public RoleStateHongLian skill;
		public bool available { get; set; } //技能是否可用 
		public bool unlocked { get; set; } //技能是否可以升级 
		public EShiLingAttribute attribute = EShiLingAttribute.normal; //技能属性 
		public List<UIInteractiveToriSkill> children = new List<UIInteractiveToriSkill>();
	}
}
