/*
 * Serializable data models for the bag, character combat configs, NPC and wildlife placement
 * points and task flows, together with the helper methods that edit them. BagData keeps item
 * stacks keyed by item id. For each ornament it also keeps a position-to-entry map; the entry at
 * position 3 decides the ornament's set, and UpdateOrnamentEntry keeps four set-open flags and
 * that ornament's Equip in step with these maps. NpcConfig, WildlifeConfig, FlowData and
 * TaskConfig hand out ids by scanning for the smallest unused value at or above a starting point.
 * Fields marked NonSerialized hold editor selections or looked-up table rows and are left out of
 * serialization; the two DepthClone overrides give the clone this object's reference for one of
 * them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LORVETRO
{
    /// <summary>
    /// 背包数据
    /// </summary>
    [System.Serializable]
    public class BagData
    {
        /// <summary>
        /// 物品（除了纹饰）
        /// </summary>
        public Dictionary<uint, ItemData> items = new Dictionary<uint, ItemData>();
        /// <summary>
        /// 已拥有的纹饰，可以预算纹饰战力
        /// </summary>
        public Dictionary<uint, OrnamentStrengthen> ornamentStrengthens = new Dictionary<uint, OrnamentStrengthen>();

        /// <summary>
        /// 增加物品
        /// </summary>
        /// <param name="itemData"></param>
        public void AddItem(ItemData itemData)
        {
            uint id = itemData.itemId;
            var evt = TableService.GetItemTable(id);
            // The localized name is written onto the caller's object before storing, so a new
            // entry carries it; for an id already in the bag only num is added, and the stored
            // entry keeps its earlier name and type.
            itemData.name = LocalizationService.GetItemName(evt);
            if (!items.ContainsKey(id))
            {
                // A new id stores the DepthClone result, not the caller's object.
                items.Add(id, itemData.DepthClone() as ItemData);
            }
            else
            {
                // Stacking example: the bag holds id 5 with num 3, and adding an ItemData for id 5
                // with num 2 leaves num 5 in the same entry.
                items[id].num += itemData.num;
            }
        }

        /// <summary>
        /// 销毁物品
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public bool RemoveItem(uint itemId, int num)
        {
            // Returns true whenever the id is present, even when num exceeds the stack; the entry
            // is then removed because its count fell to zero or below. Example: a stack of 3,
            // remove 5, num becomes -2, the entry is removed and true is returned. An absent id
            // returns false and changes nothing.
            if (items.ContainsKey(itemId))
            {
                items[itemId].num -= num;
                if (items[itemId].num <= 0)
                {
                    items.Remove(itemId);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 按纹饰增加的位置，得到词条Id
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public uint GetOrnamentEntryId(uint itemId, int level)
        {
            // 0 comes back both for an ornament that is not owned and for an owned one with
            // nothing stored at that position (see OrnamentStrengthen.GetEntryId).
            if (ornamentStrengthens.ContainsKey(itemId))
            {
                return ornamentStrengthens[itemId].GetEntryId(level);
            }
            return 0;
        }

        /// <summary>
        /// 遍历所有纹饰，看拥有几个存在这个词条
        /// </summary>
        /// <param name="entryId"></param>
        /// <returns></returns>
        public int GetOrnamentEntryNum(uint entryId)
        {
            // Counts the owned ornaments whose set id, the entry stored at position 3 by
            // UpdateOrnamentEntry, equals entryId; this is a linear scan over all ornaments and
            // gives 0 when none match.
            int count = 0;

            foreach (var variable in ornamentStrengthens.Values)
            {
                if (variable.entrySetId == entryId)
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// 获得纹饰属性
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public Equip GetOrnamentEquip(uint itemId)
        {
            // Null when the ornament is not owned; an owned ornament's equip is also null until
            // UpdateOrnamentEntry has built it.
            if (ornamentStrengthens.ContainsKey(itemId))
            {
                return ornamentStrengthens[itemId].equip;
            }
            return null;
        }

        /// <summary>
        /// 更新词条
        /// </summary>
        /// <param name="itemId"></param>
        /// <param name="level"></param>
        /// <param name="entryId"></param>
        public void UpdateOrnamentEntry(uint itemId,int level, uint entryId)
        {
            // The first update for an item id creates its OrnamentStrengthen, so this method is
            // what makes an ornament appear in ornamentStrengthens.
            if (!ornamentStrengthens.ContainsKey(itemId))
                ornamentStrengthens.Add(itemId, new OrnamentStrengthen());
            OrnamentStrengthen orS = ornamentStrengthens[itemId];
            // Position 3 is the one that assigns the set: its entry becomes entrySetId, and the
            // entry table's vType becomes entrySetType.
            if (level == 3)
            {
                int oldSetType = orS.entrySetType;
                uint oldSetId = orS.entrySetId;
                // entrySetId is assigned before counting so that this ornament is included in the
                // count below.
                orS.entrySetId = entryId;
                var entryCount = GetOrnamentEntryNum(entryId);
                // A set opens once at least three owned ornaments share the same set id. Example:
                // two ornaments already hold set 7 and this one is set to 7, so the count is 3 and
                // the flag for set 7's vType becomes true; with only one other holder the count is
                // 2 and the flag is cleared.
                bool open = entryCount >= 3;
                var evt = TableService.GetOrnamentEntryTable(entryId);
                orS.entrySetType = evt.vType;
                // vType values 1 to 4 map to the HP, attack, move and crit flags, the same mapping
                // that SetEntrySetOpen and CheckEntrySetOpen use; any other value changes no flag.
                switch (orS.entrySetType)
                {
                    case 1:
                        entryHpOpen = open;
                        break;
                    case 2:
                        entryAttackOpen = open;
                        break;
                    case 3:
                        entryMoveOpen = open;
                        break;
                    case 4:
                        entryCritOpen = open;
                        break;
                }
                // When the ornament moves to a different set type, the old type's flag is
                // re-evaluated against the old set id, now counted without this ornament. This is
                // skipped when there was no previous set (id 0) or when the type stayed the same.
                if (oldSetId != 0 && oldSetType != orS.entrySetType)
                    SetEntrySetOpen(oldSetType, GetOrnamentEntryNum(oldSetId) >= 3);
            }

            // The entry is stored before the Equip rebuild so that the loop below sees the new
            // value.
            orS.UpdateStrengthen(level, entryId);
            // A fresh Equip is built from every position in levelDic on each call, so stats never
            // accumulate across calls; only this ornament's equip is rebuilt.
            Equip equip = new Equip();
            foreach (var kvp in orS.levelDic)
            {
                var entryIdInLevel = kvp.Value;
                OrnamentEntryTable evt = TableService.GetOrnamentEntryTable(entryIdInLevel);
                var baseValue = evt.v1;
                // Entries whose table level is 4 use v2 instead of v1 when more than one owned
                // ornament has that entry as its set id; otherwise v1 applies.
                if (evt.level == 4 && GetOrnamentEntryNum(entryIdInLevel) > 1)
                {
                    baseValue = evt.v2;
                }
                // vType values 1 to 4 add into HPRate, AtkBuff, AGI and CritRate respectively;
                // other types contribute nothing.
                switch (evt.vType)
                {
                    case 1:
                        equip.HPRate += baseValue;
                        break;
                    case 2:
                        equip.AtkBuff += baseValue;
                        break;
                    case 3:
                        equip.AGI += baseValue;
                        break;
                    case 4:
                        equip.CritRate += baseValue;
                        break;
                }
            }
            orS.equip = equip;
        }

        /// <summary>
        /// Reports whether a set type is active for the ornaments listed in ornamentInfo. The
        /// type's open flag must be true, and at least one nonzero id in ornamentInfo.idList must
        /// be an owned ornament whose entrySetType equals setType. An unknown set type leaves
        /// setOpen false, so the result is false.
        /// </summary>
        public bool CheckEntrySetOpen(int setType, OrnamentInfo ornamentInfo)
        {
            bool setOpen = false;
            switch (setType)
            {
                case 1:
                    setOpen = entryHpOpen;
                    break;
                case 2:
                    setOpen = entryAttackOpen;
                    break;
                case 3:
                    setOpen = entryMoveOpen;
                    break;
                case 4:
                    setOpen = entryCritOpen;
                    break;
            }

            if (setOpen)
            {
                foreach (var variable in ornamentInfo.idList)
                {
                    if (variable != 0 && ornamentStrengthens.ContainsKey(variable) && ornamentStrengthens[variable].entrySetType == setType)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Open flags, one per set type. They are written by UpdateOrnamentEntry and
        /// SetEntrySetOpen and read by CheckEntrySetOpen and HasEntrySet.
        /// </summary>
        private bool entryAttackOpen;
        private bool entryHpOpen;
        private bool entryCritOpen;
        private bool entryMoveOpen;

        /// <summary>
        /// Uses the same vType-to-flag mapping as the switch in UpdateOrnamentEntry; unknown types
        /// are ignored.
        /// </summary>
        private void SetEntrySetOpen(int setType, bool open)
        {
            switch (setType)
            {
                case 1:
                    entryHpOpen = open;
                    break;
                case 2:
                    entryAttackOpen = open;
                    break;
                case 3:
                    entryMoveOpen = open;
                    break;
                case 4:
                    entryCritOpen = open;
                    break;
            }
        }

        /// <summary>
        /// 有开启词条集
        /// </summary>
        /// <returns></returns>
        public bool HasEntrySet()
        {
            // True when any of the four set flags is on, without looking at any ornament list.
            return entryHpOpen || entryAttackOpen || entryCritOpen || entryMoveOpen;
        }
    }

    /// <summary>
    /// Per-ornament state: the set chosen at position 3, its type, the entry held at each position,
    /// and the Equip that BagData.UpdateOrnamentEntry derives from those entries.
    /// </summary>
    [System.Serializable]
    public class OrnamentStrengthen
    {

        public uint entrySetId;
        public int entrySetType;
        /// <summary>
        /// 位置-词条ID
        /// </summary>
        public Dictionary<int, uint> levelDic = new Dictionary<int, uint>();
        /// <summary>
        /// Null until BagData.UpdateOrnamentEntry first runs for this ornament; each later update
        /// replaces it with a new object.
        /// </summary>
        public Equip equip;
        /// <summary>
        /// 获得词条ID
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public uint GetEntryId(int level)
        {
            // 0 is returned to mean there is no entry at this position.
            if (!levelDic.ContainsKey(level))
            {
                return 0;
            }
            return levelDic[level];
        }

        /// <summary>
        /// 更新词条
        /// </summary>
        /// <param name="level"></param>
        /// <param name="entryId"></param>
        public void UpdateStrengthen(int level, uint entryId)
        {
            // Inserts or overwrites, so each position holds at most one entry.
            if (!levelDic.ContainsKey(level))
                levelDic.Add(level, entryId);
            else
                levelDic[level] = entryId;
        }
    }

    /// <summary>
    /// 物品数据
    /// </summary>
    [System.Serializable]
    public class ItemData : ClonableObject
    {
        /// <summary>
        /// 物品ID
        /// </summary>
        public uint itemId;
        /// <summary>
        /// 物品名字
        /// </summary>
        public string name;
        /// <summary>
        /// 物品数量
        /// </summary>
        public int num;
        /// <summary>
        /// 物品类型
        /// </summary>
        public EItemType itemType;

        #region 基础编辑器配置
        /// <summary>
        /// Editor selections and a cached table row, left out of serialization; GetItemName refills
        /// itemTable when it is needed.
        /// </summary>
        [System.NonSerialized]
        public EItemType selectedItemType;
        [System.NonSerialized]
        public ItemTable itemTable;
        [System.NonSerialized]
        public Dictionary<int, string> itemNameDic = new Dictionary<int, string>();
        #endregion

        public ItemData()
        {

        }

        /// <summary>
        /// 构造函数，新加一个物品
        /// </summary>
        /// <param name="num"></param>
        /// <param name="itemType"></param>
        public ItemData(int num, EItemType itemType)
        {
            this.num = num;
            this.itemType = itemType;
        }

        public ItemData(string name, int num)
        {
            this.name = name;
            this.num = num;
        }

        public ItemData(uint itemId, int num, EItemType itemType)
        {
            this.itemId = itemId;
            this.num = num;
            this.itemType = itemType;
        }

        public ItemData(uint itemId, string name, int num, EItemType itemType)
        {
            this.itemId = itemId;
            this.name = name;
            this.num = num;
            this.itemType = itemType;
        }

        /// <summary>
        /// Gold and experience take their names from UI text rather than the item table. Other
        /// types look up the item table once and cache the row in itemTable. An empty string is
        /// returned when no table row is found.
        /// </summary>
        public string GetItemName()
        {
            string itemName = "";
            if (itemType == EItemType.金币)
            {
                itemName = LocalizationService.GetUIText(EUIText.金币);
            }
            else if (itemType == EItemType.经验)
            {
                itemName = LocalizationService.GetUIText(EUIText.经验);
            }
            else
            {
                if (itemTable == null)
                {
                    // itemTable is not serialized, so after loading, the first call looks the row
                    // up again.
                    itemTable = TableService.GetItemTable(itemId);
                }
                if (itemTable != null)
                {
                    itemName = LocalizationService.GetItemName(itemTable);
                }
            }
            return itemName;
        }
    }

    /// <summary>
    /// 角色风格
    /// </summary>
    [System.Serializable]
    public class CharacterStyle : ClonableObject
    {
        // 截头（节操）
        public int jieTou;
        // 理性（美德）
        public int liXing;
        // 热血（情感）
        public int reXue;
        // 偷窃（治安-1/恶）
        public int touQie;
        // 感性（理性）
        public int ganXing;
        // 看假（痛苦）
        public int kanJia;
        // 剩余点数
        public int leftPoint;
    }

    /// <summary>
    /// Root of the character config: one player section and one enemy section, both created empty
    /// on a newly constructed object.
    /// </summary>
    [System.Serializable]
    public class CharacterConfig
    {
        public PlayerConfig player = new PlayerConfig();
        public EnemyConfig enemy = new EnemyConfig();
    }

    [System.Serializable]
    public class PlayerConfig
    {
        /// <summary>
        /// 当前选择的角色ID
        /// </summary>
        public int selectedCharacter;
        /// <summary>
        /// 数据
        /// </summary>
        public Dictionary<int, PlayerConfigItem> data = new Dictionary<int, PlayerConfigItem>();

        /// <summary>
        /// 锁链预警范围
        /// </summary>
        public float chainsRange = 5;
        /// <summary>
        /// 星影投射范围
        /// </summary>
        public float xingYingRange = 5;
    }

    /// <summary>
    /// One character's combat config: its skill and physics lists plus an AI setting.
    /// playerLevelTables and the hide flags are runtime or editor values outside serialization.
    /// </summary>
    [System.Serializable]
    public class PlayerConfigItem : ClonableObject
    {
        [System.NonSerialized]
        public List<PlayerLevelTable> playerLevelTables;
        /// <summary>
        /// 是否隐藏物理编辑器，不可修改
        /// </summary>
        [System.NonSerialized]
        public bool hidePhysics;
        /// <summary>
        /// 是否隐藏技能编辑器，不可修改
        /// </summary>
        [System.NonSerialized]
        public bool hideSkill;

        /// <summary>
        /// 技能列表
        /// </summary>
        public List<PlayerSkill> skills = new List<PlayerSkill>();
        /// <summary>
        /// 物理攻击列表
        /// </summary>
        public List<PlayerPhysics> physics = new List<PlayerPhysics>();

        public AISetting aiSetting;

        /// <summary>
        /// Collects every physics entry whose weaponItemId equals the given id into a new
        /// WeaponConfig. The int field and the uint argument are compared after both are widened to
        /// long. When nothing matches, the WeaponConfig is built over an empty list.
        /// </summary>
        public WeaponConfig GetWeaponConfig(uint weaponItemId)
        {
            List<PlayerPhysics> lstPhysics = new List<PlayerPhysics>();
            foreach (var item in physics)
            {
                if (item.weaponItemId == weaponItemId)
                {
                    lstPhysics.Add(item);
                }
            }
            return new WeaponConfig(weaponItemId, lstPhysics);
        }

        public PlayerLevelTable GetPlayerLevelTable(int level)
        {
            // level is 1-based: level 1 reads index 0 and level Count reads the last row. A level
            // of 0, a negative or too large level, or a missing list gives null.
            if (playerLevelTables != null && level > 0 && level <= playerLevelTables.Count)
            {
                return playerLevelTables[level - 1];
            }
            return null;
        }

        public override object DepthClone()
        {
            // After the base clone, the clone is handed the same level table list instance as this
            // object.
            object clone = base.DepthClone();
            (clone as PlayerConfigItem).playerLevelTables = this.playerLevelTables;
            return clone;
        }
    }

    /// <summary>
    /// Player physics-attack settings. Fields such as bulletConsume, bulletReloadTime,
    /// quickDuration and loadTime hide the read-only properties of the same name on BasicAttack,
    /// and those properties forward to these fields.
    /// </summary>
    [System.Serializable]
    public class PlayerPhysics : BasicAttack
    {
        // 匹配武器类型
        public EWeaponType weaponType;

        // 匹配武器ID【背包里面的武器id】
        public int weaponItemId;

        // 武器模式类型
        public EWeaponMode weaponMode;

        // 蓄力时间
        public float chargeTime;

        // 眩晕时长
        public float dizzyTime;

        // 眩晕范围
        public float dizzyRange;

        // 后坐力
        public float recoilForce;

        // 子弹速度
        public float bulletSpeed;

        // 装填时间_上子弹
        public float bulletReloadTime;

        // 子弹容量
        public int bulletCapacity;

        // 自动装填子弹
        public bool bulletAutoLoad;

        // 射击消耗子弹
        public int bulletConsume;

        // 装弹延迟
        public float bulletReloadDelay;
        
        // 敏捷持续时间
        public float quickDuration;

        // 能量蓄力时间
        public float loadTime;

        // 打击命中的位移，用于游戏过程中BOSS躲避攻击
        public float dropHitMove;

        // 血量（插入鸟的血量）
        public int hp;

        // 掉落物破坏
        public float dropHarmRate;

        // 雪花破坏
        public float snowHarmRate;

        // 火焰破坏
        public float fireHarmRate;

        // 踩到冻刺后结束
        public float frozenEndHarmRate;

        // 枪械射击消耗能量
        public float bulletConsumeRate;

        // 助攻鸟的攻击增幅
        public float toriAttackBuff;

        // 最大奥术能量
        public float maxEnergy;
    }

    /// <summary>
    /// damageTime defaults to 1 and is the value BasicAttack.damageTime returns for a skill.
    /// </summary>
    [System.Serializable]
    public class PlayerSkill : BasicAttack
    {
        // 暴击几率
        public float criteRate;

        // 暴击伤害倍率
        public float criteDamage;

        // 停顿时间
        public int damageTime = 1;

        // 无敌时间
        public float invincibleTime;

        // 是否产生阴影
        public float gasRate;

        // 导致miss的概率
        public float missRate;

        // 对目标回血
        public float harmToHpRate;
    }

    [System.Serializable]
    public class EnemyConfig
    {
        /// <summary>
        /// 当前选择的角色ID
        /// </summary>
        public int selectedCharacter;
        /// <summary>
        /// 数据
        /// </summary>
        public Dictionary<int, EnemyConfigItem> data = new Dictionary<int, EnemyConfigItem>();
    }

    /// <summary>
    /// Enemy counterpart of PlayerConfigItem; enemyTable is a table lookup kept out of
    /// serialization.
    /// </summary>
    [System.Serializable]
    public class EnemyConfigItem : ClonableObject
    {
        [System.NonSerialized]
        public EnemyTable enemyTable;
        /// <summary>
        /// 是否隐藏物理编辑器，不可修改
        /// </summary>
        [System.NonSerialized]
        public bool hidePhysics;

        /// <summary>
        /// 技能列表
        /// </summary>
        public List<EnemySkill> skills = new List<EnemySkill>();
        /// <summary>
        /// 物理攻击列表
        /// </summary>
        public List<EnemyPhysics> physics = new List<EnemyPhysics>();
        // 掉落物配置列表
        public List<DropConfig> dropConfigs = new List<DropConfig>();   // 掉落物配置

        public AISetting aiSetting;

        public override object DepthClone()
        {
            // As in PlayerConfigItem, the clone receives this object's enemyTable reference.
            object clone = base.DepthClone();
            (clone as EnemyConfigItem).enemyTable = this.enemyTable;
            return clone;
        }
    }

    [System.Serializable]
    public class EnemyPhysics : BasicAttack
    {
        // 带天赋的攻击[改为 受击次数进行切换状态]
        public int beAttackCount;

        // 延时开火时间
        public float timeChangeState;
    }

    [System.Serializable]
    public class EnemySkill : BasicAttack
    {
        // 擎段攻击
        public float chargeTime;

        public float chargeTimeMin;
        public float chargeTimeMax;

        // 技能可掉落的金币
        public int gold;

        public float hitProbability;

        public float goldRatio;
    }

    // 攻击基类
    [System.Serializable]
    public class BasicAttack
    {
        /// <summary>
        /// Runtime cooldown timer and chart toggle, left out of serialization, so a loaded attack
        /// starts with 0 and false.
        /// </summary>
        [System.NonSerialized]
        // 冷却CD计时
        public float nowCooldownDuration = 0.0f;
        [System.NonSerialized]
        public bool showChart;

        // * 人物角色状态
        public ERoleState roleState;

        // * 攻击伤害范围类型
        public AttackRangeType attackRangeType;

        // * 矩形范围
        public float attackRangeA;
        // 矩形范围
        public float attackRangeB;

        // * 动画时间【用于攻击时，不会播放动画，但是会保持静止】
        public float attackAnimation;

        // *硬直时长
        public float attackDuration;

        // * 攻击增益
        public float attackBuff;

        // 冷却CD时间间隔
        public float cooldownDuration;

        // * 技能是单体伤害还是群体伤害
        public ESkillAoeOrSingle AoeOrSingle;

        // * 技能永久增加生命值
        public float toughnessIncrease;

        // * 技能永久增加防御力
        public float defIncrease;

        // *技能永久增加生命值
        public int hpIncrease;

        // 街电比例
        public float hpRate;

        public float dashDistance;

        // * 移动距离（相比vel的距离）
        public float moveDistance;

        // * 起手移动距离
        public float attackMove;

        public float beAttackedMove;

        // 匹配概率【ai随机攻击概率】
        public float attackProbability;

        // 攻击间隔，攻击开始到结束时间
        public float attackDelay;

        // 技能的移动速度
        public float moveSpeed;

        // 技能的伤血比例
        public float harmRate;

        // 增益范围
        public float hitRange = 2;
        // 循环间隔
        public float cycleInterval = 2;

        // 技能的伤血血量
        public int harm;

        // 持续掉血时间 [鸟类]
        public float harmTime;

        // 技能的持续时间
        public float stayTime;

        // 技能存在（或产生效果）的持续时间
        public float liveTime;

        // 瞄准时间
        public float aimTime;

        // 武器投掷的时间间隔
        public float intervalTime;

        // 技能防护盾的爆炸范围
        public float explodeRange;

        // 武器扔出样式类型
        public ThrowType throwType;

        // 武器投掷的速度
        public float propSpeed = 0;

        // 投掷发射的次数
        public int number;

        // 武器的锁链切割血量
        public float harmCumulative;

        // 抛投普通子弹拉长动画时间
        public float attackSpeed;

        // 以下数值配在子类的同名字段里（PlayerPhysics：枪械与娃娃；PlayerSkill：伤害段数），战斗状态通过 BasicAttack 读取
        // 射击消耗子弹
        public int bulletConsume => this is PlayerPhysics physics ? physics.bulletConsume : 0;

        // 装填时间_上子弹
        public float bulletReloadTime => this is PlayerPhysics physics ? physics.bulletReloadTime : 0;

        // 敏捷持续时间
        public float quickDuration => this is PlayerPhysics physics ? physics.quickDuration : 0;

        // 能量蓄力时间
        public float loadTime => this is PlayerPhysics physics ? physics.loadTime : 0;

        // 伤害段数（不是技能时只打一段）
        public int damageTime => this is PlayerSkill skill ? skill.damageTime : 1;

    }

    /// <summary>
    /// NPC placement file: one placement config per character id, plus the id currently selected.
    /// </summary>
    [System.Serializable]
    public class NpcData
    {
        /// <summary>
        /// 当前选择的角色ID
        /// </summary>
        public int selectedCharacter;

        /// <summary>
        /// NPC点位数据
        /// </summary>
        public Dictionary<int, NpcConfig> data = new Dictionary<int, NpcConfig>();

        public NpcConfig GetNpcConfig(int characterId)
        {
            // Null for a character that has no config.
            if (data.ContainsKey(characterId))
            {
                return data[characterId];
            }
            return null;
        }
    }

    /// <summary>
    /// 角色点位数据
    /// </summary>
    [System.Serializable]
    public class NpcConfig
    {
        /// <summary>
        /// 点位信息
        /// </summary>
        public List<NpcPosition> pos = new List<NpcPosition>();

        /// <summary>
        /// 选中的地图下标
        /// </summary>
        public int selectedIndex;

        //npc数据
        [System.NonSerialized]
        public NPCTable npcTable;

        /// <summary>
        /// Returns the smallest positive id not used by any point, rescanning the whole list after
        /// each bump because the list is unordered. Example: ids [2,1,4]; the first pass moves 1 to
        /// 2, the second moves 2 to 3, and the third finds no match, so the result is 3. An empty
        /// list gives 1.
        /// </summary>
        public int GetNewId()
        {
            bool isRuning = false;
            int newId = 1;
            if (pos.Count > 0)
            {
                while (!isRuning)
                {
                    isRuning = true;
                    foreach (var posTemp in pos)
                    {
                        if (posTemp.id == newId)
                        {
                            newId++;
                            isRuning = false;
                        }
                    }
                }
            }
            return newId;
        }

        public NpcPosition GetById(int id)
        {
            // Returns the first point with this id, or null when there is none.
            foreach (var posTemp in pos)
            {
                if (posTemp.id == id)
                {
                    return posTemp;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Npc坐标数据，方便编辑器操作
    /// </summary>
    [System.Serializable]
    public class NpcPosition : ClonableObject
    {
        //唯一ID
        public int id;
        //角色ID
        public int characterId;
        //地图ID
        public EGameMap mapId;
        //时间段
        public ETimePeriod timePeriod;
        //所在坐标，这里方便编辑器操作,用V2
        public SVector2 position;
        //默认朝向
        public EDirection direction;
        //npc动态设定
        public EModelPosture posture;

        //是否默认
        public bool isDefault;

        //备注
        public string note;

        //默认排序
        public int defaultOrder = 100;

        //自动朝向主角，这是跟默认朝向互斥的
        public bool autoFaceHero = true;

        /// <summary>
        /// Only id and characterId are set here; defaultOrder 100 and autoFaceHero true come from
        /// the field initializers.
        /// </summary>
        public NpcPosition(int characterId, int id)
        {
            this.id = id;
            this.characterId = characterId;
        }

        public string GetLabelName()
        {
            // Builds a label of the form map-period-默认-id, with 可选 in place of 默认 for points that
            // are not the default; enums are printed by their names.
            return mapId + "-" + timePeriod + "-" + (isDefault ? "默认":"可选") + "-" + id;
        }
    }

    /// <summary>
    /// 野生动物点位数据文件
    /// </summary>
    [System.Serializable]
    public class WildlifeData
    {
        /// <summary>
        /// 角色点位数据
        /// </summary>
        public Dictionary<int, WildlifeConfig> data = new Dictionary<int, WildlifeConfig>();

        /// <summary>
        /// 选中的角色ID
        /// </summary>
        public int selectedCharacter;

        public WildlifeConfig GetWildlifeConfig(int characterId)
        {
            // Null for a character that has no wildlife config.
            if (data.ContainsKey(characterId))
            {
                return data[characterId];
            }
            return null;
        }

        /// <summary>
        /// Gathers the points of every character that match both the map and the time period. Order
        /// follows dictionary enumeration, then each character's list order; the list is empty when
        /// nothing matches.
        /// </summary>
        public List<WildlifePosition> GetWildlifePos(EGameMap mapId, ETimePeriod timePeriod)
        {
            List<WildlifePosition> lst = new List<WildlifePosition>();
            foreach (var wildlife in data.Values)
            {
                foreach (var position in wildlife.pos)
                {
                    if (position.mapId == mapId && position.timePeriod == timePeriod)
                    {
                        lst.Add(position);
                    }
                }
            }
            return lst;
        }
    }

    /// <summary>
    /// 角色点位数据
    /// </summary>
    [System.Serializable]
    public class WildlifeConfig
    {
        /// <summary>
        /// 点位信息
        /// </summary>
        public List<WildlifePosition> pos = new List<WildlifePosition>();

        /// <summary>
        /// 选中的下标
        /// </summary>
        public int selectedIndex;

        /// <summary>
        /// Uses the same smallest-unused-id search as NpcConfig.GetNewId: ids [1,2] give 3, and an
        /// empty list gives 1.
        /// </summary>
        public int GetNewId()
        {
            bool isRuning = false;
            int newId = 1;
            if (pos.Count > 0)
            {
                while (!isRuning)
                {
                    isRuning = true;
                    foreach (var posTemp in pos)
                    {
                        if (posTemp.id == newId)
                        {
                            newId++;
                            isRuning = false;
                        }
                    }
                }
            }
            return newId;
        }

        /// <summary>
        /// Returns the first point with this id, or null when there is none.
        /// </summary>
        public WildlifePosition GetById(int id)
        {
            foreach (var posTemp in pos)
            {
                if (posTemp.id == id)
                {
                    return posTemp;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// 野生动物坐标数据，方便编辑器操作
    /// </summary>
    [System.Serializable]
    public class WildlifePosition : ClonableObject
    {
        //唯一ID
        public int id;
        //角色ID
        public int characterId;
        //地图ID
        public EGameMap mapId;
        //时间段
        public ETimePeriod timePeriod;
        //所在坐标，这里方便编辑器操作,用V2
        public SVector2 position;
        //默认朝向
        public EDirection direction;
        //区域类型
        public EMapRange mapRange;

        //多个点巡逻坐标
        public List<SVector2> posList1 = new List<SVector2>();

        //禁止移动
        public bool fobiddenMove = false;

        //活动区域
        public List<SVector2> posList2 = new List<SVector2>();

        //基础编辑器配置
        [System.NonSerialized]
        public EMapRange selectedMapRange;

        public WildlifePosition(int characterId, int id)
        {
            this.id = id;
            this.characterId = characterId;
        }

        public string GetLabelName()
        {
            // The label joins the map, the period and position.V2 with hyphens.
            return mapId + "-" + timePeriod + "-" + position.V2;
        }
    }

    [System.Serializable]
    public class AISetting
    {
        // 当玩家距离[Npc-当前坐标]小于此距离将会开始战斗
        public float attackDistance;
        // 技能之间的攻击间隔[下一按键时间]
        public float attackInterval;

        // AI在距离小于当前数字时，hold住不动
        public float stayTime;

        // 是否禁止主动移动
        public bool forbiddeMoving;

        // 是否允许摄像机出现角色任意方向的交战点
        public bool allowConfront;

        // 瞬间位移
        public float dashDistance;
    }

    /// <summary>
    /// 流程数据
    /// </summary>
    [System.Serializable]
    public class FlowData
    {
        /// <summary>
        /// flow lists the flow headers and task holds each flow's tasks keyed by flow id.
        /// CreateFlow adds only a header, so the TaskConfig for that id must be added separately
        /// before GetTaskConfig or CopyFlow use it.
        /// </summary>
        public List<FlowConfig> flow = new List<FlowConfig>();
        public Dictionary<int, TaskConfig> task = new Dictionary<int, TaskConfig>();
        public int nowTabId;

        public TaskConfig GetTaskConfig(int flowId)
        {
            // Throws KeyNotFoundException when no TaskConfig exists for flowId.
            return task[flowId];
        }

        public int CreateFlow(int chapter)
        {
            // Adds a header with the default name and returns its id; no TaskConfig is created
            // here.
            int id = GetNewId(chapter);
            var flowData = new FlowConfig(id);
            flow.Add(flowData);
            return id;
        }

        public void CopyFlow(int flowId, int chapter)
        {
            // flowId must exist in both flow and task, because GetFlow returns null for an unknown
            // id and the task indexer throws for one. The copy gets a fresh id in the target
            // chapter, its name is suffixed with (复制), and its TaskConfig clone has its flow id
            // and task ids rebased by ResetId.
            int id = GetNewId(chapter);
            var flowData = GetFlow(flowId).DepthClone() as FlowConfig;
            flowData.id = id;
            flowData.name += "(复制)";
            flow.Add(flowData);

            var taskData = task[flowId].DepthClone() as TaskConfig;
            taskData.ResetId(id);
            task.Add(id, taskData);
        }

        public int GetNewId(int chapter)
        {
            bool isRuning = false;
            // The search starts at flowGroupIdRang * chapter + 1 and returns the smallest unused
            // flow id at or above it, so each chapter draws from its own block. Ids in use below
            // the start are ignored, and with no flows the start value itself is returned.
            int newId = FTConfig.flowGroupIdRang * chapter + 1;
            if (flow.Count > 0)
            {
                while (!isRuning)
                {
                    isRuning = true;
                    foreach (var item in flow)
                    {
                        if (item.id == newId)
                        {
                            newId++;
                            isRuning = false;
                        }
                    }
                }
            }
            return newId;
        }

        public FlowConfig GetFlow(int id)
        {
            for (int i = 0; i < flow.Count; i++)
            {
                if (flow[i].id == id)
                {
                    return flow[i];
                }
            }
            return null;
        }

        public string GetFlowName(int id)
        {
            for (int i = 0; i < flow.Count; i++)
            {
                if (flow[i].id == id)
                {
                    return flow[i].name;
                }
            }
            // Returns an empty string for an unknown id.
            return "";
        }
        public int GetFlowIndex(int id)
        {
            for (int i = 0; i < flow.Count; i++)
            {
                if (flow[i].id == id)
                {
                    return i;
                }
            }
            // Returns -1 when the id is not found; positions follow flow order, the same order
            // GetFlowNameArr uses.
            return -1;
        }

        public string[] GetFlowNameArr()
        {
            var namelist = new List<string>();
            for (int i = 0; i < flow.Count; i++)
            {
                // Each label is 【taskType】name.
                namelist.Add("【" + flow[i].taskType + "】" + flow[i].name);
            }
            List<string> tempList = new List<string>();
            for (int i = 0; i < namelist.Count; i++)
            {
                // A label that occurs more than once gets 【重复i】 with its own list index, so every
                // copy is tagged, including the first. Example: labels A, B, A become A【重复0】, B,
                // A【重复2】. The array keeps flow order and length, and the counting is quadratic in
                // the flow count.
                int toltalCount = 0;
                foreach (var item in namelist)
                {
                    if (item == namelist[i])
                    {
                        toltalCount++;
                    }
                }
                string str = namelist[i];
                if (toltalCount > 1)
                {
                    str += "【重复" + i + "】";
                }
                tempList.Add(str);
            }

            return tempList.ToArray();
        }

        public string[] GetFlowFilterNameArr(ETaskType taskType)
        {
            // Unlike GetFlowNameArr, duplicates get no tags; positions index the filtered set and
            // match GetFlowFilterItemArr for the same type.
            List<string> arr = new List<string>();
            for (int i = 0; i < flow.Count; i++)
            {
                if (flow[i].taskType ==taskType)
                {
                    arr.Add( "【" + flow[i].taskType +"】" + flow[i].name);
                }
            }
            return arr.ToArray();
        }

        public FlowConfig[] GetFlowFilterItemArr(ETaskType taskType)
        {
            List<FlowConfig> arr = new List<FlowConfig>();
            for (int i = 0; i < flow.Count; i++)
            {
                if (flow[i].taskType == taskType)
                {
                    arr.Add(flow[i] );
                }
            }
            return arr.ToArray();
        }


        public void Concat(FlowData otherData)
        {
            // Flow headers are appended as they are, with no id check. Task entries go through
            // Dictionary.Add, which throws ArgumentException when otherData has a flow id already
            // in task; any entries added before that point stay.
            this.flow.AddRange(otherData.flow);
            foreach (var item in otherData.task)
            {
                this.task.Add(item.Key, item.Value);
            }
        }
    }

    [System.Serializable]
    public class FlowConfig : ClonableObject
    {
        // 流程ID
        public int id;

        // 开始任务段ID
        public int startTaskId;

        // 任务类型
        public ETaskType taskType;

        // 角色ID
        public int characterId;

        // 角色类型
        public ECharacterType characterType;

        // 名字
        public string name = "新流程";

        /// <summary>
        /// name keeps its initial value 新流程 until it is changed.
        /// </summary>
        public FlowConfig(int id)
        {
            this.id = id;
        }
    }

    [System.Serializable]
    public class TaskConfig : ClonableObject
    {
        public int flowId;
        public List<Task> tasks = new List<Task>();
        // 找到task的下标
        public int selectedIndex = -1;

        public TaskConfig(int flowId)
        {
            this.flowId = flowId;
        }

        public int GetNewId()
        {
            bool isRuning = false;
            // The search starts at flowIdRang * flowId, with no +1 unlike FlowData.GetNewId, and
            // returns the smallest unused tid at or above it; with no tasks it returns the start
            // value.
            int newId = FTConfig.flowIdRang * flowId;
            if (tasks.Count > 0)
            {
                while (!isRuning)
                {
                    isRuning = true;
                    foreach (var item in tasks)
                    {
                        if (item.tid == newId)
                        {
                            newId++;
                            isRuning = false;
                        }
                    }
                }
            }
            return newId;
        }

        public Task GetTask(int taskId)
        {
            // Returns the first task with this tid, or null when there is none.
            foreach (var item in tasks)
            {
                if (item.tid == taskId)
                {
                    return item;
                }
            }
            return null;
        }

        public void ResetId(int flowId)
        {
            this.flowId = flowId;
            if (tasks != null)
            {
                foreach (var task in tasks)
                {
                    task.flowId = flowId;
                    // The offset within the flow's block is kept and the block is moved. Example:
                    // with range R, a tid of R*5+3 under flow 5 becomes R*9+3 after ResetId(9),
                    // provided the tid is non-negative.
                    task.tid = task.tid % FTConfig.flowIdRang + FTConfig.flowIdRang * flowId;
                }
            }
        }

        /// <summary>
        /// 获得流程数组
        /// </summary>
        /// <returns></returns>
        public string[] GetNameArr()
        {
            // Names follow task list order, so index i matches tasks[i].
            string[] nameArr = new string[tasks.Count];
            for (int i = 0; i < tasks.Count; i++)
            {
                nameArr[i] = tasks[i].tname;
            }
            return nameArr;
        }
    }

    [System.Serializable]
    public class CharacterPair
    {
        public ECharacterType characterType;
        public int characterId;

        /// <summary>
        /// The parameterless constructor leaves the type and id at their defaults.
        /// </summary>
        public CharacterPair() { }

        public CharacterPair(ECharacterType characterType, int characterId)
        {
            this.characterType = characterType;
            this.characterId = characterId;
        }
    }
}
