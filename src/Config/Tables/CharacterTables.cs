/*
 * Defines serializable row classes for characters: base characters, player and enemy level stats,
 * NPCs, enemies ranked by fighting, and ShiLing attribute, skill, Ke and tree rows. Each
 * implements IConfig and carries a uint id. TableService.GetEnemyIdByFighting scans EnemyTable
 * rows by their fighting value.
 */
using System;

namespace LORVETRO
{
    /// <summary>
    /// 角色表
    /// </summary>
    [Serializable]
    public class CharacterTable : IConfig
    {
        public uint id;
        public string characterName;
        public uint characterNameLK;
        public string identity;
        public uint identityLK;
        public string story;
        public uint storyLK;
        // 0未知
        public uint race;
        public int age;
        public int height;
        // 1男 2女
        public int sex;
    }

    /// <summary>
    /// 玩家等级表
    /// </summary>
    [Serializable]
    public class PlayerLevelTable : IConfig
    {
        public uint id;
        public int characterId;
        public int level;
        public float hp;
        public float atk;
        public float def;
        public float gas;
        public float shield;
        public float toughness;
        public float moveSpeed;
        public float avoidRate;
        public int skillPoint;
        public int expNeed;
    }

    /// <summary>
    /// NPC表
    /// </summary>
    [Serializable]
    public class NPCTable : IConfig
    {
        public uint id;
        public float moveSpeed;
    }

    /// <summary>
    /// 敌人表，id为敌人角色id
    /// </summary>
    [Serializable]
    public class EnemyTable : IConfig
    {
        /// <summary>
        /// Stored as uint; GetEnemyIdByFighting casts it to int when returning it.
        /// </summary>
        public uint id;
        // 战力（打塔按战力选怪）
        public int fighting;
    }

    /// <summary>
    /// 敌人等级表
    /// </summary>
    [Serializable]
    public class EnemyTableFix : IConfig
    {
        /// <summary>
        /// Separate from EnemyTable: this class holds stats per character and level, while
        /// EnemyTable holds only fighting.
        /// </summary>
        public uint id;
        public int characterId;
        public int level;
        public uint blood;
        public float attackDamage;
        public float damageReduce;
        public float exp;
        public float ke;
        public float keReturnInterval;
        public float moveSpeed;
        public float resilient;
    }

    /// <summary>
    /// 时灵属性表
    /// </summary>
    [Serializable]
    public class ShiLingAttributeTable : IConfig
    {
        public uint id;
        public string name;
        public uint nameLK;
        public string describe;
        public uint describeLK;
        public float gain1;
        public float gain2;
        public uint maxCount;
    }

    /// <summary>
    /// 时灵技能表
    /// </summary>
    [Serializable]
    public class ShiLingSkillTable : IConfig
    {
        public uint id;
        public string name;
        public uint nameLK;
        public string describe;
        public uint describeLK;
        public float gain1;
        public float gain2;
        public uint maxCount;
    }

    /// <summary>
    /// 时灵刻之技艺表
    /// </summary>
    [Serializable]
    public class ShiLingKeTable : IConfig
    {
        public uint id;
        public int level;
        public string describe;
        public uint describeLK;
    }

    /// <summary>
    /// 时灵技能树表
    /// </summary>
    [Serializable]
    public class ShiLingTreeTable : IConfig
    {
        public uint id;
        public uint playerId;
        // 1开放
        public int open;
        public uint level;
        public int slot;
        // 1技能 2属性
        public int nodeType;
        public int pointConsume;
    }
}
