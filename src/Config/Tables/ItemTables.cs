/*
 * Defines serializable item rows: base items, consumables, equipment, ornaments and their entries,
 * food, alchemy and recipe formulas, merchant stock, buffs and achievements. Several fields pack
 * lists into strings separated by | between entries and , within an entry, which consuming code
 * must split. TableService compares ConsumeTable.snitchDrop, AlchemyTable.level and
 * RecipeTable.recipeType against exact values.
 */
using System;

namespace LORVETRO
{
    /// <summary>
    /// 物品表
    /// </summary>
    [Serializable]
    public class ItemTable : IConfig
    {
        public uint id;
        public string name;
        public uint nameLK;
        public int price;
        // 0：不在列表中显示
        public int choosable;
        public string describe;
        public uint describeLK;
        /// <summary>
        /// FTConfig.SetItemTexture loads this as a png under the item icon texture folder. A null
        /// or empty value shows no texture.
        /// </summary>
        public string iconName;
    }

    /// <summary>
    /// 消耗品表
    /// </summary>
    [Serializable]
    public class ConsumeTable : IConfig
    {
        public uint id;
        // 回复量、刻值或BuffId
        public float itemValue;
        // 1：可放入口袋
        public int carriable;
        // 1：金色飞贼可掉落
        public int snitchDrop;
    }

    /// <summary>
    /// 装备表
    /// </summary>
    [Serializable]
    public class EquipTable : IConfig
    {
        public uint id;
        public int ownerId;
        public int weaponType;
        public float attackBuff;
        public float critDamage;
        public float def;
        // 手柄描述
        public string describeJS;
        public uint describeJSLK;
        // 键鼠描述
        public string describeKB;
        public uint describeKBLK;
    }

    /// <summary>
    /// 饰品表
    /// </summary>
    [Serializable]
    public class OrnamentTable : IConfig
    {
        public uint id;
        public float param1;
        public float param2;
        public int hp;
        public float hpRate;
        public int attack;
        public float attackBuff;
        public float buffRate;
        public float expRate;
        public float keRate;
        public float missRate;
        // 重构材料：itemId,数量|itemId,数量
        public string material1;
        public string material2;
        public string material3;
    }

    /// <summary>
    /// 饰品词条表
    /// </summary>
    [Serializable]
    public class OrnamentEntryTable : IConfig
    {
        public uint id;
        public uint level;
        public string name;
        public uint nameLK;
        public string describe;
        public uint describeLK;
        public float v1;
        public float v2;
        // 1血量 2攻击 3移速 4暴击
        public int vType;
    }

    /// <summary>
    /// 零食表
    /// </summary>
    [Serializable]
    public class FoodTable : IConfig
    {
        public uint id;
        public uint buffId;
        // 0：通用
        public uint characterId;
        // 1：零食
        public int snack;
    }

    /// <summary>
    /// 炼金表
    /// </summary>
    [Serializable]
    public class AlchemyTable : IConfig
    {
        public uint id;
        // 炼金等级（页签）
        public int level;
        public uint itemId;
        public int itemNum;
        public int itemType;
        // 材料：itemId,数量|itemId,数量（999为金币）
        public string costIdName;
    }

    /// <summary>
    /// 食谱表，id为食谱物品id
    /// </summary>
    [Serializable]
    public class RecipeTable : IConfig
    {
        public uint id;
        // 食谱类型（页签）
        public int recipeType;
        public uint itemId;
        public int itemType;
        // 食材：itemId,数量|itemId,数量
        public string cookingIdName;
        public int cookingNum;
    }

    /// <summary>
    /// 商人表，id为商人角色id
    /// </summary>
    [Serializable]
    public class DealTable : IConfig
    {
        public uint id;
        public int money;
        // itemId,itemType,数量|...
        public string normalItem;
        public string uniqueItem;
        public string trialNormal;
        public string trialUnique;
    }

    /// <summary>
    /// Buff表
    /// </summary>
    [Serializable]
    public class BuffTable : IConfig
    {
        public uint id;
        // 1增益 2减益
        public int buffType;
        // -1永久
        public float time;
        public float timeRate;
        public float interval;
        public float hp;
        public float hpRate;
        public float atkBuff;
        public float defBuff;
        public float speedBuff;
        public float critRateBuff;
        public float missRateBuff;
        public float scaleRate;
        public int strengthenCount;
        public float strengthenInterval;
        public float strengthenRate;
    }

    /// <summary>
    /// 成就表
    /// </summary>
    [Serializable]
    public class AchievementTable : IConfig
    {
        public uint id;
        public string name;
    }
}
