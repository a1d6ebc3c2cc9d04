/*
 * Save-game state for several systems: per-character deal lists, buffs, mission progress and logs,
 * NPC position settings, per-player weapon state with strengthening, and unlocked second-map
 * nodes. System items for a character are queued in DealData and only move into that character's
 * DealInfo when GetInfo is next called for it. Weapon strengthening goes through
 * UpdateStrengthenInfo, which bumps a count, adds that entry's attributes and opens its children,
 * all read from the strengthen config in FTConfig. NPC position changes are also appended as text
 * to FTConfig.logNpcPosVary. Fields marked NonSerialized, such as the NPC config and the
 * ShouHuZhiShi reference, are not saved and must be set again after loading.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

namespace LORVETRO
{
    [System.Serializable]
    public class DealData
    {
        /// <summary>
        /// Deal state per character id; entries are created by GetInfo and are never removed here.
        /// </summary>
        public Dictionary<int, DealInfo> data = new Dictionary<int, DealInfo>();
        /// <summary>
        /// System items waiting to be merged into a character's DealInfo; an entry lives only until
        /// the next GetInfo for that character.
        /// </summary>
        public Dictionary<int, List<ItemData>> systemItemDic = new Dictionary<int, List<ItemData>>();
        /// <summary>
        /// Returns the character's DealInfo, creating an empty one if missing, and first moves any
        /// queued system items into it. The queue entry is removed right after the merge so the
        /// same items are not appended again on the next call.
        /// </summary>
        public DealInfo GetInfo(int characterId)
        {
            if (!data.ContainsKey(characterId))
            {
                data[characterId] = new DealInfo();
            }
            if (systemItemDic.ContainsKey(characterId))
            {
                data[characterId].AddSystemItem(systemItemDic[characterId]);
                systemItemDic.Remove(characterId);
            }
            return data[characterId];
        }
        /// <summary>
        /// Queues items instead of writing to DealInfo directly; null or empty lists are ignored,
        /// and repeated calls append to the same queued list, so calls with 2 and then 3 items
        /// queue 5.
        /// </summary>
        public void AddSystemItem(int characterId, List<ItemData> itemDatas)
        {
            if (itemDatas == null || itemDatas.Count == 0)
                return;
            if (!systemItemDic.ContainsKey(characterId))
            {
                systemItemDic.Add(characterId, new List<ItemData>());
            }
            systemItemDic[characterId].AddRange(itemDatas);
        }
    }
    [System.Serializable]
    public class DealInfo
    {
        public int money;
        public int refreshDay;
        public bool uniqueDeal;
        public List<ItemData> itemDatas = new List<ItemData>();
        public List<ItemData> uniqueItemDatas = new List<ItemData>();
        public List<ItemData> systemItemDatas = new List<ItemData>();
        /// <summary>
        /// Parses entries separated by '|', each written as 'itemId,itemType,num'; for example
        /// "101,2,5|102,1,3" gives AddItem(101, 5, type 2) and AddItem(102, 3, type 1). A malformed
        /// or missing field, including an empty string, makes Parse or the array index throw, and
        /// entries parsed before it stay added.
        /// </summary>
        public void AddItem(string dealStr, EBusinessManItemType businessManItemType)
        {
            string[] datas = dealStr.Split('|');
            foreach (var itemStr in datas)
            {
                string[] itemData = itemStr.Split(',');
                uint itemId = uint.Parse(itemData[0]);
                EItemType itemType = (EItemType)int.Parse(itemData[1]);
                int num = int.Parse(itemData[2]);
                AddItem(itemId, num, itemType, businessManItemType);
            }
        }
        /// <summary>
        /// Picks the target list by businessManItemType and returns without change for any other
        /// enum value. An entry matching both itemId and itemType has its num increased; otherwise
        /// a new ItemData is appended.
        /// </summary>
        public void AddItem(uint itemId, int num, EItemType itemType, EBusinessManItemType businessManItemType)
        {
            List<ItemData> curItemList = null;
            switch (businessManItemType)
            {
                case EBusinessManItemType.一般物品:
                    curItemList = itemDatas;
                    break;
                case EBusinessManItemType.唯一物品:
                    curItemList = uniqueItemDatas;
                    break;
                case EBusinessManItemType.系统投放物品:
                    curItemList = systemItemDatas;
                    break;
            }
            if (curItemList == null)
                return;
            bool newItem = true;
            foreach (ItemData data in curItemList)
            {
                if (data.itemId == itemId && data.itemType == itemType)
                {
                    data.num += num;
                    newItem = false;
                }
            }
            if (newItem)
            {
                curItemList.Add(new ItemData(itemId, num, itemType));
            }
        }
        /// <summary>
        /// Lowers num on entries matching both itemId and itemType and drops any that reach zero or
        /// below, so removing more than is held just removes the entry. An empty or unselected list
        /// does nothing.
        /// </summary>
        public void RemoveItem(uint itemId, int num, EItemType itemType, EBusinessManItemType businessManItemType)
        {
            List<ItemData> curItemList = null;
            switch (businessManItemType)
            {
                case EBusinessManItemType.一般物品:
                    curItemList = itemDatas;
                    break;
                case EBusinessManItemType.唯一物品:
                    curItemList = uniqueItemDatas;
                    break;
                case EBusinessManItemType.系统投放物品:
                    curItemList = systemItemDatas;
                    break;
            }
            if (curItemList == null || curItemList.Count == 0)
                return;
            // Iterates over a copy because calling Remove on a list during a foreach over that
            // same list would throw.
            foreach (ItemData data in curItemList.ToArray())
            {
                if (data.itemId == itemId && data.itemType == itemType)
                {
                    data.num -= num;
                    if (data.num <= 0)
                    {
                        curItemList.Remove(data);
                    }
                }
            }
        }
        /// <summary>
        /// Appends the given ItemData objects as they are, without merging with entries of the same
        /// id the way AddItem does; the list is recreated if null, for example after loading. A
        /// null argument would throw in AddRange, but DealData only passes non-empty lists.
        /// </summary>
        public void AddSystemItem(List<ItemData> itemDatas)
        {
            if (systemItemDatas == null)
            {
                systemItemDatas = new List<ItemData>();
            }
            systemItemDatas.AddRange(itemDatas);
        }
    }
    [System.Serializable]
    public class BuffInfo
    {
        public uint id;          //buff Id
        public string goName;    //buff道具名
        public float leftTime;   //buff时间
        public BuffTable table;
        public BasicAttack attackData;
        public float attackBuff;
        public float defBuff;
        /// <summary>
        /// Not saved; it holds the third SetBuffData argument at runtime only.
        /// </summary>
        [System.NonSerialized]
        public ShouHuZhiShi shouHuZhiShi;
        public bool enable = true;
        /// <summary>
        /// Requires a non-null table, from which the id is copied.
        /// </summary>
        public BuffInfo(BuffTable table)
        {
            this.table = table;
            this.id = table.id;
        }
        /// <summary>
        /// Reads the arguments by position: [0] attack buff, [1] defense buff, [2] ShouHuZhiShi; if
        /// trailing arguments are missing, those fields are left unchanged. The float casts unbox,
        /// so passing a boxed int or double instead of a float throws InvalidCastException.
        /// </summary>
        public void SetBuffData(params object[] buffData)
        {
            if (buffData == null || buffData.Length == 0)
                return;
            attackBuff = (float)buffData[0];
            if (buffData.Length > 1)
            {
                defBuff = (float)buffData[1];
                if (buffData.Length > 2)
                {
                    shouHuZhiShi = (ShouHuZhiShi)buffData[2];
                }
            }
        }
    }
    [System.Serializable]
    public class MissionInfo
    {
        public Dictionary<int, HashSet<int>> nowMissionDic = new Dictionary<int, HashSet<int>>();   //正在进行的任务
        public HashSet<int> finishedMission = new HashSet<int>();    //完成过的任务id
        public HashSet<int> showableGroup = new HashSet<int>();       //激活过的组
        public HashSet<int> doneGroup = new HashSet<int>();          //完成过的组
        public HashSet<int> closeGroup = new HashSet<int>();         //关闭过的组

        public int nowMainMissonId;     //当前完成的主线任务
        public int nowBranchMissonId;   //当前完成的支线任务
        public Dictionary<int, int> groupMissionIdDic = new Dictionary<int, int>();   //任务组完成过的最新一条任务id

        public Dictionary<int, List<string>> groupLogDic = new Dictionary<int, List<string>>();   //任务组log
        public Dictionary<int, MissionGroupLog> groupLogItemDic = new Dictionary<int, MissionGroupLog>();   //新任务log
        public HashSet<uint> dialogInMainSet = new HashSet<uint>();   //主线log已读对话
        public HashSet<uint> dialogInBranchSet = new HashSet<uint>(); //支线log已读对话

        public int groupIdTagged; //已标记的任务组
        /// <summary>
        /// Records a mission in the group's structured log, creating the group log on first use;
        /// mission ids of zero or less are ignored, and the same mission can be added more than
        /// once.
        /// </summary>
        public void AddLog(int groupId, int missionId)
        {
            if (missionId <= 0)
                return;
            if (!groupLogItemDic.ContainsKey(groupId))
            {
                groupLogItemDic[groupId] = new MissionGroupLog();
            }
            groupLogItemDic[groupId].AddItem(new MissionGroupLogItem(missionId));
        }
        /// <summary>
        /// Only updates groups that already have a log and skips unknown groups without notice, so
        /// AddLog(int, int) has to come first.
        /// </summary>
        public void AddLogFinished(int groupId, int missionId, int finishIndex)
        {
            if (groupLogItemDic.ContainsKey(groupId))
            {
                groupLogItemDic[groupId].AddLogFinished(missionId, finishIndex);
            }
        }
        /// <summary>
        /// Sets the close flag on the whole group log, not on its items; unknown groups are
        /// ignored.
        /// </summary>
        public void AddLogClosed(int groupId)
        {
            if (groupLogItemDic.ContainsKey(groupId))
            {
                groupLogItemDic[groupId].AddLogClose();
            }
        }

        /// <summary>
        /// Text overload, stored in groupLogDic apart from the structured log; null or empty text
        /// is dropped and anything else is stored after TrimText.
        /// </summary>
        public void AddLog(int groupId, string log)
        {
            if (string.IsNullOrEmpty(log))
                return;
            if (!groupLogDic.ContainsKey(groupId))
            {
                groupLogDic[groupId] = new List<string>();
            }
            groupLogDic[groupId].Add(log.TrimText());
        }
        /// <summary>
        /// Returns the stored list itself, so a caller changing it changes the saved log; returns
        /// null when the group has no text log.
        /// </summary>
        public List<string> GetLog(int groupId)
        {
            if (groupLogDic.ContainsKey(groupId))
            {
                return groupLogDic[groupId];
            }
            return null;
        }
        /// <summary>
        /// Returns null when AddLog(int, int) was never called for the group.
        /// </summary>
        public MissionGroupLog GetGroupLog(int groupId)
        {
            if (groupLogItemDic.ContainsKey(groupId))
            {
                return groupLogItemDic[groupId];
            }
            return null;
        }
    }
    [System.Serializable]
    public class MissionGroupLog
    {
        public List<MissionGroupLogItem> list = new List<MissionGroupLogItem>();
        public bool logClose;
        public void AddItem(MissionGroupLogItem logItem)
        {
            list.Add(logItem);
        }
        /// <summary>
        /// Sets the finish index only on the first item with this mission id; later items with the
        /// same id are left unchanged.
        /// </summary>
        public void AddLogFinished(int missionId, int finishIndex)
        {
            foreach (var logItem in list)
            {
                if (logItem.missionId == missionId)
                {
                    logItem.missionFinishIndex = finishIndex;
                    break;
                }
            }
        }
        public void AddLogClose()
        {
            logClose = true;
        }
    }
    [System.Serializable]
    public class MissionGroupLogItem
    {
        public int missionId;
        public bool logClose;
        /// <summary>
        /// Stays -1 until MissionGroupLog.AddLogFinished sets it.
        /// </summary>
        public int missionFinishIndex = -1;
        public MissionGroupLogItem(int missionId)
        {
            this.missionId = missionId;
        }
    }
    [System.Serializable]
    public class NpcInfo
    {
        public int characterId;
        /// <summary>
        /// Not saved, so it must be assigned after creation or loading; the other methods here,
        /// apart from ClearSetting, read it.
        /// </summary>
        [System.NonSerialized]
        public NpcConfig npcConfig;
        /// <summary>
        /// Holds one position id per time period, because AddSetting replaces any earlier entry for
        /// the same period.
        /// </summary>
        public Dictionary<ETimePeriod, int> currentPosDic = new Dictionary<ETimePeriod, int>();   //设定过的站位
        public NpcInfo(int characterId)
        {
            this.characterId = characterId;
        }
        /// <summary>
        /// Applies each position marked isDefault through AddSetting, so when several defaults
        /// share a time period the last one wins; the log line is written once if any default was
        /// applied.
        /// </summary>
        public void InitDefaultPos()
        {
            bool hasSet = false;
            foreach (var posData in npcConfig.pos)
            {
                if (posData.isDefault)
                {
                    AddSetting(posData.id);
                    hasSet = true;
                }
            }
            if (hasSet)
            {
                string log = "------加载" + characterId.GetCharacterName() + "默认位置------";
                LogOutService.Instance.LogDebug(log);
                FTConfig.logNpcPosVary.Add(log);
            }
        }
        /// <summary>
        /// Looks up the position set for the period and returns it only when it lies on mapId;
        /// otherwise returns null.
        /// </summary>
        public NpcPosition GetCurrentMapPos(EGameMap mapId, ETimePeriod timePeriod)
        {
            if (currentPosDic.ContainsKey(timePeriod))
            {
                var pos = npcConfig.GetById(currentPosDic[timePeriod]);
                if (pos != null && pos.mapId == mapId)
                {
                    return npcConfig.GetById(currentPosDic[timePeriod]);
                }
            }
            return null;
        }
        /// <summary>
        /// Scans the stored ids and returns the first whose configured timePeriod matches, instead
        /// of looking up by key; returns null when none match or no id resolves in the config.
        /// </summary>
        public NpcPosition GetCurrentNpcPos(ETimePeriod timePeriod)
        {
            foreach (var item in currentPosDic)
            {
                NpcPosition npcPos = npcConfig.GetById(item.Value);
                if (npcPos != null && npcPos.timePeriod == timePeriod)
                {
                    return npcPos;
                }
            }
            return null;
        }
        public void ClearSetting()
        {
            currentPosDic.Clear();
            FTConfig.logNpcPosVary.Add(characterId.GetCharacterName() + "删除所有位置点");
        }
        /// <summary>
        /// Replaces any position already set for the same time period. The id must exist in
        /// npcConfig, because the lookup result is used without a null check.
        /// </summary>
        public void AddSetting(int id)
        {
            NpcPosition npcPos = npcConfig.GetById(id);
            if (currentPosDic.ContainsKey(npcPos.timePeriod))
            {
                currentPosDic.Remove(npcPos.timePeriod);
            }
            currentPosDic.Add(npcPos.timePeriod, id);
            FTConfig.logNpcPosVary.Add(characterId.GetCharacterName() + "新增位置点：" + npcPos.GetLabelName());
        }
        /// <summary>
        /// Logs the position label, or the period name when the stored id no longer resolves,
        /// before removing the entry; a period with no entry does nothing.
        /// </summary>
        public void RemoveSetting(ETimePeriod timePeriod)
        {
            if (currentPosDic.ContainsKey(timePeriod))
            {
                NpcPosition npcPos = npcConfig.GetById(currentPosDic[timePeriod]);
                FTConfig.logNpcPosVary.Add(characterId.GetCharacterName() + "移除位置点：" + (npcPos != null ? npcPos.GetLabelName() : timePeriod.ToString()));
                currentPosDic.Remove(timePeriod);
            }
        }
    }
    [System.Serializable]
    public class WeaponData
    {
        /// <summary>
        /// Weapon state keyed first by player id, then by weapon item id inside PlayerWeaponInfo.
        /// </summary>
        public Dictionary<int, PlayerWeaponInfo> infoDic = new Dictionary<int, PlayerWeaponInfo>();
        /// <summary>
        /// Creates the player entry if needed; an existing weapon is left untouched, so
        /// initCapacity only takes effect the first time a weapon is initialised.
        /// </summary>
        public void InitWeapon(int playerId, uint weaponItemId, int initCapacity)
        {
            if (!infoDic.ContainsKey(playerId))
            {
                infoDic[playerId] = new PlayerWeaponInfo();
            }
            infoDic[playerId].Init(weaponItemId, initCapacity);
        }
        /// <summary>
        /// Returns null when either the player or the weapon has not been initialised.
        /// </summary>
        public WeaponInfo GetInfo(int playerId, uint weaponItemId)
        {
            if (infoDic.ContainsKey(playerId))
            {
                return infoDic[playerId].GetInfo(weaponItemId);
            }
            return null;
        }
    }
    [System.Serializable]
    public class PlayerWeaponInfo
    {
        public Dictionary<uint, WeaponInfo> data = new Dictionary<uint, WeaponInfo>();
        public void Init(uint weaponItemId, int initCapacity)
        {
            if (!data.ContainsKey(weaponItemId))
            {
                WeaponInfo weaponInfo = new WeaponInfo(weaponItemId, initCapacity);
                data.Add(weaponItemId, weaponInfo);
            }
        }
        public WeaponInfo GetInfo(uint weaponItemId)
        {
            if (data.ContainsKey(weaponItemId))
            {
                return data[weaponItemId];
            }
            return null;
        }
    }
    [System.Serializable]
    public class WeaponInfo
    {
        public uint weaponItemId;
        /// <summary>
        /// Starts at -1; after construction it stays -1 only for weapon id 13, which ResetInfo does
        /// not refill.
        /// </summary>
        public int bulletCount = -1;				//当前子弹数量
        public int bulletCapacity;   //弹容量
        public HashSet<int> strengthenOpenSet = new HashSet<int>();  //强化已打开
        public Dictionary<int, int> strengthenInfo = new Dictionary<int, int>();  //强化数量
        public int strengthenLine;   //强化最大值
        public HashSet<EBuff> equipBuffSet = new HashSet<EBuff>();  //武器buff
        public Equip equipAttribute;   //武器总属性
        public int harmAccumurate;    //伤害叠加值
        public int accumurateSlot;    //叠加分隔值
        public WeaponInfo(uint weaponItemId, int initCapacity)
        {
            this.weaponItemId = weaponItemId;
            ResetInfo(initCapacity);
        }
        /// <summary>
        /// Clears all strengthening progress by replacing the collections with new instances and
        /// setting equipAttribute to null. bulletCapacity is set from initCapacity only for the
        /// listed EItemId weapons; other weapons keep their previous capacity, which is 0 on a new
        /// object.
        /// </summary>
        public void ResetInfo(int initCapacity)
        {
            strengthenLine = 0;
            equipAttribute = null;
            strengthenOpenSet = new HashSet<int>();
            strengthenInfo = new Dictionary<int, int>();
            equipBuffSet = new HashSet<EBuff>();
            EItemId itemId = (EItemId)weaponItemId;
            if (itemId == EItemId.钉枪 || itemId == EItemId.步枪
                || itemId == EItemId.霰弹枪 || itemId == EItemId.狙击
                || itemId == EItemId.额外武器)
            {
                bulletCapacity = initCapacity;
                // In mobile mode weapon id 8 gets one less than initCapacity, so 10 becomes 9.
                if (FTConfig.MobileMode && weaponItemId == 8)
                {
                    bulletCapacity--;
                }
            }
            // Returns before FullBullet, so this weapon's bulletCount keeps its previous value.
            if (weaponItemId == 13)   //玩家副武器
            {
                return;
            }
            FullBullet();
        }
        public bool CheckBuffOpen(EBuff buff)
        {
            return equipBuffSet.Contains(buff);
        }
        public void FullBullet()
        {
            bulletCount = bulletCapacity;
        }
        /// <summary>
        /// Must be set to a non-zero value before AccumurateHarm, ConsumeAccumurate or
        /// GetAccumurateRate, because each of them divides by it.
        /// </summary>
        public void SetAccumurateSlot(int _accumurateSlot)
        {
            accumurateSlot = _accumurateSlot;
        }
        /// <summary>
        /// Adds damage toward a cap of bulletCapacity * accumurateSlot and sets bulletCount to the
        /// number of whole slots filled. With capacity 5 and slot 100 the cap is 500; adding 250
        /// from 0 gives bulletCount 2, and adding 300 more clamps to 500 and gives 5. Returns false
        /// without change only when the total is already at the cap.
        /// </summary>
        public bool AccumurateHarm(int harm)
        {
            int line = bulletCapacity * accumurateSlot;
            if (harmAccumurate >= line)
                return false;
            harmAccumurate += harm;
            if (harmAccumurate > line)
            {
                harmAccumurate = line;
            }
            int finalCount = harmAccumurate / accumurateSlot;
            if (finalCount != bulletCount)
            {
                bulletCount = finalCount;
            }
            return true;
        }
        /// <summary>
        /// Spends one slot's worth and recomputes bulletCount, so 250 with slot 100 becomes 150 and
        /// a count of 1. Returns false when less than a full slot is stored.
        /// </summary>
        public bool ConsumeAccumurate()
        {
            if (harmAccumurate < accumurateSlot)
                return false;

            harmAccumurate -= accumurateSlot;
            bulletCount = harmAccumurate / accumurateSlot;

            return true;
        }
        /// <summary>
        /// Returns the fill of the first slot capped at 1, followed by whatever lies beyond one
        /// slot; 150 with slot 100 gives [1, 0.5], and 40 gives [0.4, 0].
        /// </summary>
        public float[] GetAccumurateRate()
        {
            float rateNow = harmAccumurate * 1f / accumurateSlot;
            float rateCurrent = rateNow > 1 ? 1 : rateNow;
            float rateGetter = rateNow > 1 ? rateNow - 1 : 0;
            return new float[2] { rateCurrent, rateGetter };
        }
        /// <summary>
        /// Looks up the config by weaponItemId on every call; the strengthen methods below all
        /// depend on it being present.
        /// </summary>
        public EquipStrengthenConfig GetStrengthenConfig()
        {
            return FTConfig.strengthenData.GetConfig(weaponItemId);
        }
        public int GetStrengthenTime(int id)
        {
            if (strengthenInfo.ContainsKey(id))
            {
                return strengthenInfo[id];
            }
            return 0;
        }
        /// <summary>
        /// Increments the count for this strengthen id, starting at 1 the first time, applies that
        /// entry's attributes, then opens its children. UpdateEquipAttribute runs on every
        /// increment because it adds the config values once per call.
        /// </summary>
        public void UpdateStrengthenInfo(int id)
        {
            //所有强化信息
            if (!strengthenInfo.ContainsKey(id))
            {
                strengthenInfo.Add(id, 0);
            }
            strengthenInfo[id]++;

            UpdateEquipAttribute(id);

            //检查强化项是否已开
            SetStrengthenOpen(id, strengthenInfo[id]);
        }
        public bool IsFullStrengthen()
        {
            List<EquipStrengthen> list = GetStrengthenConfig().list;
            foreach (var item in list)
            {
                if (item.line == 0 || item.line == strengthenLine)
                {
                    int count = strengthenInfo.ContainsKey(item.id) ? strengthenInfo[item.id] : 0;
                    if (item.totalCount > count)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Opens every child of the given entry once its count is positive; each child's id comes
        /// from its own config lookup.
        /// </summary>
        public void SetStrengthenOpen(int id, int strengthenCount)
        {
            EquipStrengthenConfig equipStrengthenConfig = GetStrengthenConfig();
            EquipStrengthen equipStrengthen = equipStrengthenConfig.GetEquipStrengthen(id);
            if (strengthenCount > 0 && equipStrengthen.children.Count > 0)
            {
                foreach (var childId in equipStrengthen.children)
                {
                    EquipStrengthen childConfig = equipStrengthenConfig.GetEquipStrengthen(childId);
                    AddStrengthenOpen(childConfig.id);
                }
            }
        }
        /// <summary>
        /// Entries flagged as opened in the config count as open without being in the set; the set
        /// is recreated if null, for example after loading.
        /// </summary>
        public bool CheckStrengthenOpen(int id)
        {
            var config = GetStrengthenConfig().GetEquipStrengthen(id);
            if (config.opened)
                return true;
            if (strengthenOpenSet == null)
            {
                strengthenOpenSet = new HashSet<int>();
            }
            return strengthenOpenSet.Contains(id);
        }
        public void AddStrengthenOpen(int id)
        {
            if (strengthenOpenSet == null)
            {
                strengthenOpenSet = new HashSet<int>();
            }
            strengthenOpenSet.Add(id);
        }
        /// <summary>
        /// Creates the attribute total on first use, with shootingCount and BulletCapacityRatio set
        /// to 1, then adds this entry's numeric values. A flat capacity bonus is applied before a
        /// new ratio: capacity 10 at ratio 1 plus 2 gives 12, a ratio of 2 then gives 24, and a
        /// later plus 2 adds 4. Every capacity change refills the bullets.
        /// </summary>
        private void UpdateEquipAttribute(int id)
        {
            if (equipAttribute == null)
            {
                equipAttribute = new Equip();
                equipAttribute.shootingCount = 1;
                equipAttribute.BulletCapacityRatio = 1;
            }
            var config = GetStrengthenConfig().GetEquipStrengthen(id);
            equipAttribute.AtkBuff += config.attribute.AtkBuff;
            equipAttribute.AtkBuffAddition += config.attribute.AtkBuffAddition;
            equipAttribute.Def += config.attribute.Def;
            equipAttribute.DefAddition += config.attribute.DefAddition;
            equipAttribute.HpMax += config.attribute.HpMax;
            equipAttribute.HPRate += config.attribute.HPRate;
            equipAttribute.CritRate += config.attribute.CritRate;
            equipAttribute.CritDamage += config.attribute.CritDamage;
            equipAttribute.DizzyTime += config.attribute.DizzyTime;
            equipAttribute.explodeAtkBuff += config.attribute.explodeAtkBuff;
            equipAttribute.dropAtkBuff += config.attribute.dropAtkBuff;
            equipAttribute.frozenAtkBuff += config.attribute.frozenAtkBuff;
            equipAttribute.HitRangeRate += config.attribute.HitRangeRate;
            equipAttribute.quickDurationReduce += config.attribute.quickDurationReduce;
            equipAttribute.BulletReloadTime += config.attribute.BulletReloadTime;
            equipAttribute.attackSpeed += config.attribute.attackSpeed;
            if (config.attribute.BulletCapacity > 0)
            {
                bulletCapacity += config.attribute.BulletCapacity * equipAttribute.BulletCapacityRatio;
                FullBullet();
            }
            // A new ratio replaces the stored one and multiplies the current capacity, so two
            // ratio entries of 2 give four times the capacity.
            if (config.attribute.BulletCapacityRatio > 0)
            {
                equipAttribute.BulletCapacityRatio = config.attribute.BulletCapacityRatio;
                bulletCapacity *= equipAttribute.BulletCapacityRatio;
                FullBullet();
            }
            if (config.attribute.buff != 0)
            {
                equipBuffSet.Add(config.attribute.buff);
            }
            // Overwritten, not summed, by the latest non-zero entry.
            if (config.attribute.attackAgainBuff != 0)
            {
                equipAttribute.attackAgainBuff = config.attribute.attackAgainBuff;
            }
            if (config.attribute.shootingCount > 0)
            {
                equipAttribute.shootingCount += config.attribute.shootingCount;
            }
            // These flags are only ever turned on here; a config value of false never clears them.
            if (config.attribute.allowQuickShooting)
            {
                equipAttribute.allowQuickShooting = true;
            }
            if (config.attribute.openExplodeRemain)
            {
                equipAttribute.openExplodeRemain = true;
            }
            if (config.attribute.dodgeFullBullet)
            {
                equipAttribute.dodgeFullBullet = true;
            }
            if (config.attribute.critDodgeCD)
            {
                equipAttribute.critDodgeCD = true;
            }
            if (config.attribute.allowShouHuZhiShi)
            {
                equipAttribute.allowShouHuZhiShi = true;
            }
            if (config.attribute.openShooting)
            {
                equipAttribute.openShooting = true;
            }
        }
    }
    [System.Serializable]
    public class SecondMapInfo
    {
        /// <summary>
        /// Ids of unlocked nodes; a node that is absent counts as locked.
        /// </summary>
        public HashSet<int> openSet = new HashSet<int>();
        public int currentNodeId;

        public bool CheckNodeLock(int nodeId)
        {
            return !openSet.Contains(nodeId);
        }
        /// <summary>
        /// Returns true only the first time a node is unlocked, because HashSet.Add reports whether
        /// the id was added.
        /// </summary>
        public bool UnlockNode(int nodeId)
        {
            return openSet.Add(nodeId);
        }
    }
}
