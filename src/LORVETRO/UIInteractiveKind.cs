/*
 * Item widget that adds a kind label, title, icon name, equip kind, equipped item id and slot id.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LORVETRO
{
    public class UIInteractiveKind : UIInteractiveItem
    {
        public EUIText kindText;
        public string kindTitle;
        public string kindIcon;
        public EEquipKind equipType;
        public uint equipItemId;
        /// <summary>
        /// 装备类型使用 槽位ID
        /// </summary>
        public int slotId;
    }
}
