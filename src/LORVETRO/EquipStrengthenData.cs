/*
 * Serializable strengthen data per piece of equipment: a map from equip id to a config, where each
 * config lists strengthen entries with gold and material costs. Lookups return null for unknown
 * ids, and new entry ids come from GetNewId.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
namespace LORVETRO
{
    [Serializable]
    public class EquipStrengthenData
    {
        /// <summary>
        /// 选中的装备id
        /// </summary>
        public uint seletedEquipId;

        /// <summary>
        /// 数据
        /// </summary>
        public Dictionary<uint, EquipStrengthenConfig> data = new Dictionary<uint, EquipStrengthenConfig>();

        /// <summary>
        /// Returns null when equipId has no config.
        /// </summary>
        public EquipStrengthenConfig GetConfig(uint equipId)
        {
            if (data.ContainsKey(equipId))
            {
                return data[equipId];
            }
            return null;
        }

        /// <summary>
        /// 在试炼中的缩减材料
        /// </summary>
        public void ReduceMaterialNumInTrial(float materialRate, float goldRate)
        {
            // Scales every cost of every entry in place and floors the result. A material count of
            // 5 at rate 0.5 becomes 2, and a count of 1 is left as is. A small enough rate can
            // floor a value to 0, and each call scales again.
            foreach (EquipStrengthenConfig config in data.Values)
            {
                foreach (EquipStrengthen strengthen in config.list)
                {
                    foreach (MaterialItem materialItem in strengthen.material)
                    {
                        if (materialItem.number > 1)
                        {
                            materialItem.number = Mathf.FloorToInt(materialItem.number * materialRate);
                        }
                    }
                    if (strengthen.gold > 0)
                    {
                        // Gold of 100 at rate 0.5 becomes 50; zero or negative gold stays
                        // unchanged.
                        strengthen.gold = Mathf.FloorToInt(strengthen.gold * goldRate);
                    }
                }
            }
        }
    }

    [Serializable]
    public class EquipStrengthenConfig
    {
        public uint equipId;

        public int selectedIndex;

        public List<EquipStrengthen> list = new List<EquipStrengthen>();

        public EquipStrengthenConfig(uint equipId)
        {
            this.equipId = equipId;
        }

        /// <summary>
        /// Returns the smallest positive id no entry uses. The list is unordered, so it rescans
        /// after each bump: ids {2, 1, 4} take three passes and give 3.
        /// </summary>
        public int GetNewId()
        {
            bool isNew = false;
            int newId = 1;
            while (!isNew)
            {
                isNew = true;
                foreach (EquipStrengthen equipStrengthen in list)
                {
                    if (equipStrengthen.id == newId)
                    {
                        newId++;
                        isNew = false;
                    }
                }
            }
            return newId;
        }

        public EquipStrengthen GetEquipStrengthen(int id)
        {
            foreach (EquipStrengthen equipStrengthen in list)
            {
                if (equipStrengthen.id == id)
                {
                    return equipStrengthen;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the list position of the entry with this id, or -1 when there is none.
        /// </summary>
        public int GetIndexById(int id)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].id == id)
                {
                    return i;
                }
            }
            return -1;
        }
    }

    [Serializable]
    public class EquipStrengthen : ClonableObject
    {
        public int id;
        public string name = "新强化";
        public string describe = "";
        public int totalCount;
        public int gold;
        public bool opened;
        public List<int> children = new List<int>();
        public Equip attribute = new Equip();
        public List<MaterialItem> material = new List<MaterialItem>();

        public int line;
        public bool fixedLine;
        public int openLevel;
    }

    [Serializable]
    public class MaterialItem
    {
        public uint id;
        public int number;
    }
}
