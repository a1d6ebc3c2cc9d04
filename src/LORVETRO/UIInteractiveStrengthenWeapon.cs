/*
 * Weapon entry state for strengthening: status flags plus an EquipStrengthen record, null by
 * default.
 */
namespace LORVETRO
{
	public class UIInteractiveStrengthenWeapon : UIInteractive
	{
		public bool isEquip; //装备 
		public bool isStrengthen; //是否可强化 
		public bool isUnkown; //状态 
		public bool isLocked; //是否锁定 
		public EquipStrengthen equipStrengthen = null;
	}
}
