/*
 * MissionData keeps mission groups and, per group id, a MissionConfig with that group's missions.
 * Group ids are allocated per chapter starting at FTConfig.missionGroupIdRang × chapter + 1.
 * Mission ids in a group start at FTConfig.missionIdRang × group id, so a mission id encodes its
 * group, and ResetId relies on this when a group is copied. Mission, MissionFinish and the
 * condition, reward, consume and reset classes are serializable records whose FiledName attributes
 * attach a name string to each field.
 */
using System;
using System.Collections.Generic;

namespace LORVETRO
{
    [Serializable]
    public class MissionData
    {
        public List<MissionGroupConfig> group = new List<MissionGroupConfig>();
        public Dictionary<int, MissionConfig> mission = new Dictionary<int, MissionConfig>();


        public int nowTabId; //当前标签


        /// <summary>
        /// groupId must exist both in group and as a key of mission; otherwise GetGroup's null or
        /// the dictionary indexer makes this fail. The new id is taken before the copy is added,
        /// and ResetId renumbers the deep-copied missions into the new group's id range.
        /// </summary>
        public void CopyGroup(int groupId, int chapter)
        {
            int newGroupId = GetNewGroupId(chapter);

            MissionGroupConfig oldGroup = GetGroup(groupId);
            MissionGroupConfig newGroup = oldGroup.DepthClone() as MissionGroupConfig;
            newGroup.id = newGroupId;
            newGroup.name += "(复制)";
            group.Add(newGroup);

            //复制组
            MissionConfig missionConfig = mission[groupId];
            MissionConfig newMissionConfig = missionConfig.DepthClone() as MissionConfig;
            newMissionConfig.ResetId(newGroupId);
            mission.Add(newGroupId, newMissionConfig);
        }

        public int CreateGroupConfig(int chapter)
        {
            int id = GetNewGroupId(chapter);
            group.Add(new MissionGroupConfig(id));
            return id;
        }

        /// <summary>
        /// Starts at missionGroupIdRang × chapter + 1 and adds 1 until no group uses the id. The
        /// whole list is scanned again after each step, because the new value may match an entry
        /// already passed. Example with R = missionGroupIdRang: chapter 2 with 2R+1 and 2R+2 taken
        /// returns 2R+3.
        /// </summary>
        public int GetNewGroupId(int chapter)
        {
            bool check = false;
            int newId = FTConfig.missionGroupIdRang * chapter + 1;

            if (group.Count > 0)
            {
                while (!check)
                {
                    check = true;
                    foreach (var item in group)
                    {
                        if (item.id == newId)
                        {
                            newId++;
                            check = false;
                        }
                    }
                }
            }
            return newId;
        }

        public MissionConfig GetMissionConfig(int groupId)
        {
            if (mission.ContainsKey(groupId))
            {
                return mission[groupId];
            }
            return null;
        }

        public MissionGroupConfig GetGroup(int id)
        {
            for (int i = 0; i < group.Count; i++)
            {
                if (group[i].id == id)
                {
                    return group[i];
                }
            }
            return null;
        }

        public int GetGroupIndex(int id)
        {
            for (int i = 0; i < group.Count; i++)
            {
                if (group[i].id == id)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Builds one label per group as 【missionType】name. A label that occurs more than once gets
        /// 【重复i】 with its own index, so the entries can be told apart. Example: groups 0 and 2 both
        /// labelled 【X】a become "【X】a【重复0】" and "【X】a【重复2】", and group 1 is unchanged. The
        /// duplicate count compares every pair, so the cost is quadratic in the number of groups.
        /// </summary>
        public string[] GetGroupNameArr()
        {
            List<string> groupNames = new List<string>();
            for (int i = 0; i < group.Count; i++)
            {
                groupNames.Add("【" + group[i].missionType.ToString() + "】" + group[i].name);
            }

            List<string> displayNames = new List<string>();
            for (int i = 0; i < groupNames.Count; i++)
            {
                int amount = 0;

                foreach (var item in groupNames)
                {
                    if (item == groupNames[i])
                    {
                        amount++;
                    }
                }

                string name = groupNames[i];
                if (amount > 1)
                {
                    name += "【重复" + i + "】";
                }
                displayNames.Add(name);
            }
            return displayNames.ToArray();
        }

        /// <summary>
        /// Searches only the given group's missionList, and returns null if that group has no
        /// config.
        /// </summary>
        public Mission GetMission(int groupId, int missionId)
        {
            if (!mission.ContainsKey(groupId))
            {
                return null;
            }
            List<Mission> missionList = mission[groupId].missionList;
            for (int i = 0; i < missionList.Count; i++)
            {
                if (missionList[i].id == missionId)
                {
                    return missionList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Ids of 0 or below return null at once. Otherwise every group's list is searched and the
        /// first match wins.
        /// </summary>
        public Mission GetMission(int missionId)
        {
            if (missionId <= 0)
            {
                return null;
            }
            //先尝试获取
            foreach (var missionConfig in mission.Values)
            {
                foreach (var missionItem in missionConfig.missionList)
                {
                    if (missionItem.id == missionId)
                    {
                        return missionItem;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Appends the other data's groups and configs without renumbering. A group id already used
        /// as a key in mission makes Dictionary.Add throw ArgumentException, while group ids in the
        /// list are not compared.
        /// </summary>
        public void Concat(MissionData otherData)
        {
            group.AddRange(otherData.group);
            foreach (var item in otherData.mission)
            {
                mission.Add(item.Key, item.Value);
            }
        }
    }

    [Serializable]
    public class MissionConfig : ClonableObject
    {
        public int missionGroupId;
        public List<Mission> missionList = new List<Mission>();
        public int selectedIndex = -1;

        public MissionConfig(int missionGroupId)
        {
            this.missionGroupId = missionGroupId;
        }

        /// <summary>
        /// Starts at missionIdRang × missionGroupId and adds 1 past every id already used in
        /// missionList, scanning again after each step.
        /// </summary>
        public int GetNewId()
        {
            bool check = false;
            int newId = FTConfig.missionIdRang * missionGroupId;
            if (missionList.Count > 0)
            {
                while (!check)
                {
                    check = true;
                    foreach (var item in missionList)
                    {
                        if (item.id == newId)
                        {
                            newId++;
                            check = false;
                        }
                    }
                }
            }
            return newId;
        }

        /// <summary>
        /// Moves each mission into the new group's range while keeping its offset: id g ×
        /// missionIdRang + k becomes groupId × missionIdRang + k, where the modulo keeps k below
        /// missionIdRang.
        /// </summary>
        public void ResetId(int groupId)
        {
            missionGroupId = groupId;
            if (missionList != null)
            {
                foreach (var item in missionList)
                {
                    item.groupId = groupId;
                    item.id = (item.id % FTConfig.missionIdRang) + (FTConfig.missionIdRang * groupId);
                }
            }
        }
    }

    [Serializable]
    public class MissionGroupData : ClonableObject
    {
        public List<MissionGroupConfig> list = new List<MissionGroupConfig>();

        public int CreateConfig()
        {
            int id = GetNewId();
            list.Add(new MissionGroupConfig(id));
            return id;
        }

        /// <summary>
        /// Same search as the other id allocators but with no chapter range: the first free id from
        /// 1 upward.
        /// </summary>
        public int GetNewId()
        {
            bool check = false;
            int newId = 1;
            if (list.Count > 0)
            {
                while (!check)
                {
                    check = true;
                    foreach (var item in list)
                    {
                        if (item.id == newId)
                        {
                            newId++;
                            check = false;
                        }
                    }
                }
            }
            return newId;
        }

        public MissionGroupConfig GetMissionGroup(int id)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].id == id)
                {
                    return list[i];
                }
            }
            return null;
        }

        public int GetGroupIndex(int id)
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

        /// <summary>
        /// Names in list order, without the type prefix or duplicate marks that GetGroupNameArr
        /// adds.
        /// </summary>
        public string[] GetNameArr()
        {
            string[] nameArr = new string[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                nameArr[i] = list[i].name;
            }
            return nameArr;
        }
    }

    [Serializable]
    public class MissionGroupConfig : ClonableObject
    {
        /// <summary>
        /// The value GetGroup and GetMissionGroup match on, and the key of this group's
        /// MissionConfig in MissionData.mission.
        /// </summary>
        public int id;

        public EMissionType missionType;

        public string name = "新任务";

        public string client = "";

        public string logClose = "";

        public MissionGroupConfig(int id)
        {
            this.id = id;
        }
    }

    [Serializable]
    public class Mission : ClonableObject
    {
        /// <summary>
        /// GetNewId and ResetId keep this in groupId × missionIdRang + offset form.
        /// </summary>
        [FiledName("任务标识")]
        public int id;

        [FiledName("任务组")]
        public int groupId;

        [FiledName("任务名称")]
        public string name = "新任务";

        public bool IsHide { get; set; } = true; //是否可查看



        [FiledName("将后面N个任务视作子任务")]
        public int children;

        [FiledName("任务简要提示")]
        public string tipSimple = "";

        [FiledName("任务详细提示")]
        public string tipDetail = "";

        [FiledName("任务完成")]
        public List<MissionFinish> finishList = new List<MissionFinish>();



        public Mission()
        {
        }

        public Mission(int groupId)
        {
            this.groupId = groupId;
        }
    }

    [Serializable]
    public class MissionFinish
    {
        [FiledName("任务完成->条件模式")]
        public EMissionConditionType conditionType;

        [FiledName("任务完成->条件设置")]
        public List<MissionCondition> conditionList = new List<MissionCondition>();

        [FiledName("任务完成->播放演出")]
        public MissionFixedMovie fixedMov;

        [FiledName("任务完成->奖励")]
        public List<MissionReward> rewardList = new List<MissionReward>();
        [FiledName("任务完成->奖励弹出框显示")]
        public bool showRewardBox;

        [FiledName("任务完成->消耗")]
        public List<MissionConsume> consumeList = new List<MissionConsume>();

        [FiledName("任务完成->修改变量")]
        public MissionReset reset;

        [FiledName("任务完成提示")]
        public string tipFinished = "";

        [FiledName("任务完成->后续任务")]
        public List<int> next = new List<int>();
        [FiledName("任务完成->放弃任务")]
        public List<int> givs = new List<int>();
    }

    [Serializable]
    public class MissionFixedMovie
    {
        [FiledName("演出名称")]
        public string eventName = "";
    }

    [Serializable]
    public class MissionReset
    {
        public bool setNpcPos;
        public List<NpcPosOperation> npcPosOperationList = new List<NpcPosOperation>();

        public bool openCharacter;
        public List<CharacterPair> characterListOpen = new List<CharacterPair>();

        public bool closeCharacter;
        public List<CharacterPair> characterListClose = new List<CharacterPair>();

        public bool setTimePeriod;
        public ETimePeriod timePeriod;

        public bool setFollow;
        public CharacterPair follower = new CharacterPair();

        public bool setTrader;
        public CharacterPair trader = new CharacterPair();

        public bool setInteractive;
        public CharacterPair interactiveNpc = new CharacterPair();

        public bool setOther;
        public EControl allowAutoCount;
        public EAllow allowFollow;
        public EAllow allowSale;
        public EAllow allowInteractive;

        public bool setForbiddenDoor;
        public bool openElevator;
        public List<int> elevatorListOpen = new List<int>();
        public bool forbiddenElevator;
        public List<int> elevatorListForbidden = new List<int>();

        public bool forbiddenDoor;
        public List<MapDoorSelector> doorListForbidden = new List<MapDoorSelector>();

        public bool clearForbiddenElevator;

        public bool clearForbiddenDoor;

        public bool closeBranch;
        public List<int> branchListClose = new List<int>();

        public bool miSiTeFighting;
        public bool allowStyleAttributeSetting;
        public bool forbiddenNpcMurmur;

        public bool clearBattleCache;


        public ELockType bgmLock;
        public int bgmId;

        public EOpenKey addOpenKey;
        public EOpenKey removeOpenKey;
        public EAchievement achievement;
    }

    [Serializable]
    public class NpcPosOperation
    {
        public EVaryOperation varyOperation;
        public bool removeAllNpcPos;

        public CharacterPair npc = new CharacterPair();
        public List<int> npcPosIdAdd = new List<int>();
        public List<ETimePeriod> npcPosIdRemove = new List<ETimePeriod>();
    }

    [Serializable]
    public class MissionCondition
    {
        [FiledName("条件类型")]
        public EMissionCondition type;

        [FiledName("条件数值")]
        public int value;

        [FiledName("选择物品")]
        public uint itemId;

        public int itemCount = 1;

        [FiledName("角色选择")]
        public CharacterPair character = new CharacterPair();
        [FiledName("进入场景")]
        public EGameMap mapId;
        [FiledName("选择时间")]
        public ETimePeriod timePeriod;

        public EEnemyId enemyId;

        public EDialogType dialogType;
        public uint dialogOrOptionId;
        /// <summary>
        /// Not serialized, so it is not saved with the condition.
        /// </summary>
        [System.NonSerialized]
        public string dialogText;

        public bool flag;

        /// <summary>
        /// True only when both the dialog type and the dialog or option id equal the stored ones.
        /// </summary>
        public bool CheckDialogHit(EDialogType dialogType, uint dialogOrOptionId)
        {
            return this.dialogType == dialogType && this.dialogOrOptionId == dialogOrOptionId;
        }

        public EGameGuide guide;
        public EVersion gameVersion;
    }

    [Serializable]
    public class MissionReward
    {
        [FiledName("奖励类型")]
        public EMissionReward type;

        public EAttributeType attributeType;

        [FiledName("选择物品")]
        public uint itemId;

        [FiledName("数量")]
        public int value;

        public ENpcId npcId;
        public EPlayerId playerId;
        public EItemType itemType;
        /// <summary>
        /// itemTypeLast and itemNameDic are not serialized, so they are not saved with the reward.
        /// </summary>
        [System.NonSerialized]
        public EItemType itemTypeLast;
        [System.NonSerialized]
        public Dictionary<int, string> itemNameDic = new Dictionary<int, string>();
    }

    [Serializable]
    public class MissionConsume
    {
        public EConsumeType consumeType;
        public uint itemId;
        public int value;

        public EItemType itemType;
        public EPlayerId playerId;
        /// <summary>
        /// Not serialized, unlike the other fields of the consume entry.
        /// </summary>
        [System.NonSerialized]
        public EItemType itemTypeLast;
    }
}
