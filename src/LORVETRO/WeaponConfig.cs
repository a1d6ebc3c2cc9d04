/*
 * Describes a weapon by its item id. The constructor looks up the item and equip tables through
 * TableService and takes the weapon type from the equip table, so that table must have an entry
 * for the id. GetWeaponAttack returns the first action whose roleState matches the argument, or
 * null.
 */
using System.Collections.Generic;

namespace LORVETRO
{
    public class WeaponConfig
    {
        public uint weaponItemId;
        public EWeaponType weaponType;  //武器类型
        public ItemTable itemTable;    //物品表
        public EquipTable equipTable;//装备表
        public List<PlayerPhysics> weaponAttackList;  //武器动作
        public WeaponConfig(uint weaponItemId, List<PlayerPhysics> weaponAttackList)
        {
            this.weaponItemId = weaponItemId;
            this.weaponAttackList = weaponAttackList;
            this.itemTable = TableService.GetItemTable(weaponItemId);
            this.equipTable = TableService.GetEquipTable(weaponItemId);
            this.weaponType = (EWeaponType)(int)this.equipTable.weaponType;
        }
        public PlayerPhysics GetWeaponAttack(ERoleState roleState = ERoleState.None)
        {
            foreach (var item in weaponAttackList)
            {
                if (item.roleState == roleState)
                {
                    return item;
                }
            }
            return null;
        }
    }
}
