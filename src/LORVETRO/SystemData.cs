/*
 * Defines the serializable data for global settings and game saves. SystemSave keeps display,
 * sound and player options, the gamepad and keyboard key bindings, and the unlocked trophy ids.
 * ManualSave stores SaveData slots by id and can undo its most recent SetSave. SaveData holds one
 * playthrough and creates NPC, resource-map and second-map entries the first time they are asked
 * for. Both setting and save classes have a repair method (AdditionalInfo, InitAdditionalInfo)
 * that replaces null containers and fills derived fields, because a BinaryFormatter-deserialized
 * object runs neither constructors nor field initializers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

namespace LORVETRO
{
    #region ClonableObject
    /// <summary>
    /// DepthClone copies by serializing this object and then deserializing it. Every object
    /// reachable from it must be [Serializable], or Serialize throws a SerializationException.
    /// </summary>
    [Serializable]
    public class ClonableObject
    {
        /// <summary>
        /// 深拷贝
        /// </summary>
        /// <returns></returns>
        public virtual object DepthClone()
        {
            object clone;
            using (Stream stream = new MemoryStream())
            {
                var formatter = new BinaryFormatter();
                formatter.Serialize(stream, this);
                // Serialize leaves the stream position at the end, so it must be rewound;
                // otherwise Deserialize would start reading past the data and fail.
                stream.Seek(0, SeekOrigin.Begin);
                clone = formatter.Deserialize(stream);
            }
            return clone;
        }
    }
    #endregion

    #region EventData
    /// <summary>
    /// Version starts at 5 only for instances created with new; a deserialized instance keeps
    /// whatever value was stored.
    /// </summary>
    [Serializable]
    public class EventData
    {
        public int Version = 5;
        public int a;
        public List<BaseEvent> events = new List<BaseEvent>();
    }
    #endregion

    #region SystemData
    [Serializable]
    public class SystemSave
    {
        /// <summary>
        /// Field initializers run before the constructor body, so both key-map dictionaries already
        /// exist when SetDefaultKeyMap clears and fills them.
        /// </summary>
        public SystemSave()
        {
            SetDefaultKeyMap();
        }

        #region 通用

        public ELanguageName language;

        #endregion

        #region 设置

        //画面
        public bool vSync = true;
        /// <summary>
        /// AdditionalInfo uses this flag only to choose a windowMode when windowMode is None.
        /// </summary>
        public bool fullScreen = true;
        public EWindowMode windowMode = EWindowMode.全屏模式;
        public EWindowSize windowSize = EWindowSize.W1600x900;

        //声音
        public float volumeBgm = 1;
        public float volumeDialog = 1;
        public float volumeEffect = 1;

        //游戏
        public bool autoDialog;
        public float playSpeed = 1;

        #endregion

        #region 玩家选项

        public bool showHarm = false;//显示危害度
        public bool autoLockEnemy = true;//自动锁怪
        public EConfirmStyle confirmStyle;//确认风格

        #endregion

        #region 红点

        public Dictionary<string, bool> RedDot = new Dictionary<string, bool>();

        #endregion

        #region 新手动作数据

        //设置自动暂存
        public SaveData defaultSave;
        public DateTime time;

        #endregion

        #region 奖杯

        /// <summary>
        /// Trophy ids are stored as plain ints; OpenAllAchievement compares them against the
        /// integer values of EAchievement.
        /// </summary>
        public HashSet<int> achievement = new HashSet<int>();
        #endregion

        #region 按键映射&默认按键

        /// <summary>
        /// SetKeyMapHandler and SetKeyMapKB replace these dictionaries with new instances instead
        /// of editing them, so a reference obtained earlier will not see later rebinds.
        /// </summary>
        public Dictionary<EKeyMapFunction, EKeyMapHandler> keyMapHandlerDic = new Dictionary<EKeyMapFunction, EKeyMapHandler>();
        public Dictionary<EKeyMapFunction, EKeyMapKB> keyMapKBDic = new Dictionary<EKeyMapFunction, EKeyMapKB>();

        /// <summary>
        /// 默认的手柄按键对应在键盘鼠标上的按键映射静态表
        /// </summary>
        static Dictionary<EKeyMapFunction, EKeyMapHandler> defaultKeyMapHandlerDic = new Dictionary<EKeyMapFunction, EKeyMapHandler>
        {
          {EKeyMapFunction.普攻, EKeyMapHandler.X},
          {EKeyMapFunction.托莉特技, EKeyMapHandler.Y},
          {EKeyMapFunction.切换目标, EKeyMapHandler.Y},
          {EKeyMapFunction.闪避, EKeyMapHandler.A},
          {EKeyMapFunction.交互, EKeyMapHandler.A},
          {EKeyMapFunction.时停, EKeyMapHandler.LB},
          {EKeyMapFunction.托莉互动, EKeyMapHandler.RB},
        };

        /// <summary>
        /// 默认的键盘鼠标按键对应在手柄上的按键映射静态表
        /// </summary>
        static Dictionary<EKeyMapFunction, EKeyMapKB> defaultKeyMapKBDic = new Dictionary<EKeyMapFunction, EKeyMapKB>
        {
          {EKeyMapFunction.普攻, EKeyMapKB.左键},
          {EKeyMapFunction.托莉特技, EKeyMapKB.右键},
          {EKeyMapFunction.交互, EKeyMapKB.E},
          {EKeyMapFunction.闪避, EKeyMapKB.shift},
          {EKeyMapFunction.时停, EKeyMapKB.F},
          {EKeyMapFunction.托莉互动, EKeyMapKB.Q},
          {EKeyMapFunction.切换目标, EKeyMapKB.R},
        };

        /// <summary>
        /// 允许键位冲突的功能按键静态表
        /// </summary>
        static List<EKeyMapFunction> allowSameKeyFunctionList = new List<EKeyMapFunction>
        {
            EKeyMapFunction.交互, EKeyMapFunction.闪避,
        };

        /// <summary>
        /// 附加信息初始化，供测试用
        /// </summary>
        public void AdditionalInfo()
        {
            // A deserialized SystemSave can have these containers set to null, since its
            // initializers never ran. They must exist before SetNewDefaultKeyMap calls ContainsKey
            // on them.
            if (keyMapHandlerDic == null)
            {
                keyMapHandlerDic = new Dictionary<EKeyMapFunction, EKeyMapHandler >();
            }
            if (keyMapKBDic == null)
            {
                keyMapKBDic = new Dictionary<EKeyMapFunction, EKeyMapKB >();
            }
            if (achievement == null)
            {
                achievement = new HashSet<int>();
            }
            // A stored windowMode of None is derived from fullScreen: true gives 全屏模式 and false
            // gives 窗口模式. Any other stored mode is kept.
            if (windowMode == EWindowMode.None)
            { 
                if(fullScreen)
                {
                    windowMode = EWindowMode.全屏模式;
                }
                else
                {
                    windowMode = EWindowMode.窗口模式;
                }
            }
            // Only functions missing from the loaded maps get their default key, so the user's
            // existing rebinds survive.
            SetNewDefaultKeyMap();
            PartialAdditionalInfo();
        }
        void PartialAdditionalInfo()
        {
        }

        /// <summary>
        /// 恢复默认按键
        /// </summary>
        public void SetDefaultKeyMap()
        {
            // Entries are copied instead of assigning the static table. Later rebinds therefore
            // never change the defaults, and the dictionary instance is kept. Every user binding
            // is discarded.
            keyMapHandlerDic.Clear();
            foreach (var valuePair in defaultKeyMapHandlerDic)
            {
                keyMapHandlerDic.Add(valuePair.Key, valuePair.Value);
            }
            keyMapKBDic.Clear();
            foreach (var valuePair in defaultKeyMapKBDic)
            {
                keyMapKBDic.Add(valuePair.Key, valuePair.Value);
            }
        }

        /// <summary>
        /// 补充新的默认按键
        /// </summary>
        public void SetNewDefaultKeyMap()
        {
            // This only adds missing functions. For example, if a loaded map lacks 切换目标, it gets Y
            // on the gamepad and R on the keyboard. Existing entries are left as they are, even
            // when a default would collide with them.
            foreach (var valuePair in defaultKeyMapHandlerDic)
            {
                if(!keyMapHandlerDic.ContainsKey(valuePair.Key))
                {
                    keyMapHandlerDic.Add(valuePair.Key, valuePair.Value);
                }
            }
            foreach (var valuePair in defaultKeyMapKBDic)
            {
                if (!keyMapKBDic.ContainsKey(valuePair.Key))
                {
                    keyMapKBDic.Add(valuePair.Key, valuePair.Value);
                }
            }
        }

        /// <summary>
        /// 获取对应按键功能的输入设备的按键图标名（如果没有则返回空值）
        /// </summary>
        /// <param name="keyMapFunction"></param>
        /// <param name="mobileMode"></param>
        /// <param name="handlerActive"></param>
        /// <returns></returns>
        public string GetKeyMapIconNameOfFunction(EKeyMapFunction keyMapFunction, bool mobileMode, bool handlerActive)
        {
            // Mobile mode always gives an empty name. Otherwise the result is the enum member name
            // of the bound key, for example "LB" for EKeyMapHandler.LB, or "" if the function is
            // unbound on that device.
            if (mobileMode)
            {
                return "";
            }
            if (handlerActive)
            {
                if (keyMapHandlerDic.ContainsKey(keyMapFunction))
                {
                    return keyMapHandlerDic[keyMapFunction].ToString() ?? "";
                }
            }
            else
            {
                if (keyMapKBDic.ContainsKey(keyMapFunction))
                {
                    return keyMapKBDic[keyMapFunction].ToString() ?? "";
                }
            }
            return "";
        }

        /// <summary>
        /// 设置手柄的按键映射
        /// </summary>
        /// <param name="keyMapFunction"></param>
        /// <param name="newKeyMapHandler"></param>
        public void SetKeyMapHandler(EKeyMapFunction keyMapFunction, EKeyMapHandler newKeyMapHandler)
        {
            // The indexer throws KeyNotFoundException if keyMapFunction has no gamepad binding
            // yet.
            var oldKeyMapHandler = keyMapHandlerDic[keyMapFunction];
            // This records the first other function that shares the button being given up. That
            // function may later follow the rebound function to its new button.
            var oldDuplicateKeyFunction = EKeyMapFunction.None;
            foreach (var item in keyMapHandlerDic)
            {
                if (item.Key != keyMapFunction)
                {
                    if (item.Value == oldKeyMapHandler)
                    {
                        oldDuplicateKeyFunction = item.Key;
                        break;
                    }
                }
            }

            var allowConflict = false;

            // The new map is built here. The rebound function takes the new button. Any other
            // function already on that button moves to the old button, unless both functions are
            // in allowSameKeyFunctionList (交互 and 闪避); then it keeps the shared button and
            // allowConflict is set. Example with defaults, rebinding 普攻 from X to Y: 托莉特技 and 切换目标
            // both move from Y to X.
            var newKeyMapHandlerDic = new Dictionary<EKeyMapFunction, EKeyMapHandler>();
            foreach (var item in keyMapHandlerDic)
            {
                if(item.Key == keyMapFunction)
                {
                    newKeyMapHandlerDic.Add(item.Key, newKeyMapHandler);
                }
                else
                {
                    if (item.Value == newKeyMapHandler)
                    {
                        if(allowSameKeyFunctionList.Contains(item.Key) && allowSameKeyFunctionList.Contains(keyMapFunction))
                        {
                            //检查是否允许重复按键
                            allowConflict = true;
                            newKeyMapHandlerDic.Add(item.Key, item.Value);
                        }
                        else
                        {
                            newKeyMapHandlerDic.Add(item.Key, oldKeyMapHandler);
                        }

                    }
                    else
                    {
                        newKeyMapHandlerDic.Add(item.Key, item.Value);
                    }
                }
            }

            // This runs only if the old button was shared and no allowed conflict happened. If any
            // two functions now share a button, the old partner also moves to the new button.
            // Example with defaults, rebinding 托莉特技 from Y to LB: 时停 gets Y, and 切换目标, which
            // shared Y, becomes LB. The scan counts any pair of functions, including 交互 and 闪避,
            // which share A by default.
            if(oldDuplicateKeyFunction != EKeyMapFunction.None && !allowConflict)
            {
                var flag = false;
                foreach (var pairA in newKeyMapHandlerDic)
                {
                    foreach (var pairB in newKeyMapHandlerDic)
                    {
                        if(pairA.Key != pairB.Key)
                        {
                            if (pairA.Value == pairB.Value)
                            {
                                flag = true;
                                break;
                            }
                        }
                    }
                    if(flag)
                    {
                        break;
                    }
                }
                if (flag)
                {
                    newKeyMapHandlerDic[oldDuplicateKeyFunction] = newKeyMapHandler;
                }
            }

            // This runs after the swap logic, so its forced value for 托莉特技 overrides whatever the
            // swap assigned.
            PartialSetKeyMapHandler(newKeyMapHandlerDic, keyMapFunction, newKeyMapHandler);

            // The whole map is replaced only at the end, so the lookups above always read the
            // bindings from before the change.
            keyMapHandlerDic = newKeyMapHandlerDic;
        }

        /// <summary>
        /// This applies only when 普攻 is rebound. 托莉特技 is set to X if 普攻 is now Y, and to Y in every
        /// other case. For example, 普攻 to A gives 托莉特技 Y. The indexer adds the entry if it was
        /// missing.
        /// </summary>
        void PartialSetKeyMapHandler(Dictionary<EKeyMapFunction, EKeyMapHandler> exchangeKeyMapHandlerDic, EKeyMapFunction keyMapFunction, EKeyMapHandler newKeyMapHandler)
        {
            if (keyMapFunction == EKeyMapFunction.普攻)
            {
                if (newKeyMapHandler == EKeyMapHandler.Y)
                {
                    exchangeKeyMapHandlerDic[EKeyMapFunction.托莉特技] = EKeyMapHandler.X;
                }
                else
                {
                    exchangeKeyMapHandlerDic[EKeyMapFunction.托莉特技] = EKeyMapHandler.Y;
                }
            }
        }

        /// <summary>
        /// 设置键盘鼠标的按键映射
        /// </summary>
        /// <param name="keyMapFunction"></param>
        /// <param name="newKeyMapKB"></param>
        public void SetKeyMapKB(EKeyMapFunction keyMapFunction, EKeyMapKB newKeyMapKB)
        {
            // The keyboard rebind is a plain swap. Any function holding the new key receives the
            // old key. There is no allowed-conflict list and no follow-along step. Example with
            // defaults: moving 交互 from E to Q gives 托莉互动 the key E. This throws if keyMapFunction
            // is unbound.
            var oldKeyMapKB = keyMapKBDic[keyMapFunction];

            var newKeyMapKBDic = new Dictionary<EKeyMapFunction, EKeyMapKB>();
            foreach (var item in keyMapKBDic)
            {
                if (item.Key == keyMapFunction)
                {
                    newKeyMapKBDic.Add(item.Key, newKeyMapKB);
                }
                else
                {
                    if (item.Value == newKeyMapKB)
                    {
                        newKeyMapKBDic.Add(item.Key, oldKeyMapKB);
                    }
                    else
                    {
                        newKeyMapKBDic.Add(item.Key, item.Value);
                    }
                }
            }

            keyMapKBDic = newKeyMapKBDic;
        }
        
        /// <summary>
        /// 获取某按键对应的功能
        /// </summary>
        /// <param name="keyMapHandler"></param>
        /// <returns></returns>
        public List<EKeyMapFunction> GetKeyMapFunctionListOfHandler(EKeyMapHandler keyMapHandler)
        {
            // This is a reverse lookup and can return several functions, because buttons can be
            // shared; by default Y gives 托莉特技 and 切换目标. An unbound button gives an empty list.
            var keyMapFunctionList = new List<EKeyMapFunction>();
            foreach (var item in keyMapHandlerDic)
            {
                if(item.Value == keyMapHandler)
                {
                    keyMapFunctionList.Add(item.Key);
                }
            }
            return keyMapFunctionList;
        }

        /// <summary>
        /// 获取某按键对应的功能
        /// </summary>
        /// <param name="keyMapKB"></param>
        /// <returns></returns>
        public List<EKeyMapFunction> GetKeyMapFuntionListOfKB(EKeyMapKB keyMapKB)
        {
            // This is the keyboard version of the reverse lookup; an unused key gives an empty
            // list.
            var keyMapFunctionList = new List<EKeyMapFunction>();
            foreach (var item in keyMapKBDic)
            {
                if (item.Value == keyMapKB)
                {
                    keyMapFunctionList.Add(item.Key);
                }
            }
            return keyMapFunctionList;
        }
        #endregion

        #region 成就
        public bool CheckAchievementOpen(int achievementId)
        {
            return achievement.Contains(achievementId);
        }
        public void OpenAchievement(int achievementId)
        {
            // HashSet.Add ignores an id that is already present, so opening a trophy twice has no
            // effect.
            achievement.Add(achievementId);
        }
        /// <summary>
        /// The method returns false at once if id 42 is already recorded. Otherwise it returns true
        /// only when every EAchievement value except None and 收集所有奖杯 is recorded. It does not add
        /// any id itself.
        /// </summary>
        public bool OpenAllAchievement()
        {
            if (CheckAchievementOpen(42))
            {
                return false;
            }
            foreach (EAchievement achievementId in Enum.GetValues(typeof(EAchievement)))
            {
                switch (achievementId)
                {
                    case EAchievement.None:
                    case EAchievement.收集所有奖杯:
                        // In a switch inside foreach, continue moves on to the next enum value.
                        continue;
                    default:
                        if (!CheckAchievementOpen((int)achievementId))
                        {
                            return false;
                        }
                        break;
                }
            }
            return true;
        }
        #endregion
    }
    #endregion

    #region SaveData
    /// <summary>
    /// 存档
    /// </summary>
    [Serializable]
    public class ManualSave
    {
        /// <summary>
        /// Slots are keyed by the id taken from each save's saveInfo when SetSave is called.
        /// </summary>
        public Dictionary<uint, SaveData> saveDic = new Dictionary<uint, SaveData>();
        public uint newestSaveId;
        public DateTime time;

        /// <summary>
        /// These undo fields are not serialized. After loading they are 0 and null, so RecoverSave
        /// only reverts a SetSave made since then. With newSaveId 0, it acts only if slot 0 exists.
        /// </summary>
        [NonSerialized]
        private uint newSaveId = 0;
        [NonSerialized]
        private SaveData lastSave;
        [NonSerialized]
        private uint lastNewesetSaveId = 0;

        /// <summary>
        /// 获取新存档id
        /// </summary>
        /// <returns></returns>
        public int GetNewSaveId()
        {
            // This returns the smallest positive id not in use. The scan is repeated until a whole
            // pass finds no match, so key order does not matter. For example, keys {1,2,4} give 3,
            // and an empty dictionary gives 1.
            var checkFlag = false;
            var i = 1;
            if (saveDic.Count > 0)
            {
                while (!checkFlag)
                {
                    checkFlag = true;
                    foreach (var id in saveDic.Keys)
                    {
                        if (id == i)
                        {
                            i++;
                            checkFlag = false;
                        }
                    }
                }
            }
            return i;
        }

        /// <summary>
        /// 获取按照时间排序的存档列表
        /// </summary>
        /// <returns></returns>
        public List<SaveData> GetSaveList()
        {
            List<SaveData> list = new List<SaveData>();
            foreach (var item in saveDic.Values)
            {
                list.Add(item);
            }
            // The comparison is reversed, so the newest time comes first. List.Sort is unstable,
            // so saves with equal times may come out in any order.
            list.Sort((a, b) => b.saveInfo.time.CompareTo(a.saveInfo.time)); // 按时间降序
            return list;
        }

        /// <summary>
        /// 获取最新游戏存档
        /// </summary>
        /// <returns></returns>
        public SaveData GetNewestSave()
        {
            // The result is null when newestSaveId has no slot, for example on a new ManualSave
            // where it is still 0.
            if (saveDic.ContainsKey(newestSaveId))
            {
                return saveDic[newestSaveId];
            }
            return null;
        }

        /// <summary>
        /// 检查id对应的游戏存档是否可用
        /// </summary>
        /// <returns></returns>
        public bool CheckSave(uint id)
        {
            return saveDic.ContainsKey(id);
        }

        /// <summary>
        /// 获取id对应的游戏存档
        /// </summary>
        /// <returns></returns>
        public SaveData GetSave(uint id)
        {
            if (saveDic.ContainsKey(id))
            {
                return saveDic[id];
            }
            return null;
        }

        /// <summary>
        /// 设置存档
        /// </summary>
        public void SetSave(SaveData save)
        {
            // Only one step of undo is kept. The replaced slot (or null for a new id) and the
            // previous newest id are remembered. A second SetSave overwrites both.
            newSaveId = save.saveInfo.id;
            if (saveDic.ContainsKey(newSaveId))
            {
                lastSave = saveDic[newSaveId];
                saveDic[newSaveId] = save;
            }
            else
            {
                lastSave = null;
                saveDic.Add(newSaveId, save);
            }

            lastNewesetSaveId = newestSaveId;
            newestSaveId = newSaveId;
        }
        /// <summary>
        /// 恢复存档
        /// </summary>
        public void RecoverSave()
        {
            // This reverts the last SetSave. Example: with newest 1, SetSave of a new id 3
            // followed by RecoverSave removes slot 3 and sets newest back to 1. If slot 3 existed
            // before, its earlier SaveData is restored instead. The undo fields are then cleared.
            if (!saveDic.ContainsKey(newSaveId))
            {
                return;
            }
            if (lastSave == null)
            {
                saveDic.Remove(newSaveId);
            }
            else
            {
                saveDic[newSaveId] = lastSave;
            }
            newestSaveId = lastNewesetSaveId;
            lastNewesetSaveId = 0;
            newSaveId = 0;
            lastSave = null;
        }
    }

    /// <summary>
    /// 游戏存档
    /// </summary>
    [Serializable]
    public class SaveData
    {
        #region 基本信息
        /// <summary>
        /// 存档标记
        /// </summary>
        public SaveFileInfo saveInfo;

        /// <summary>
        /// 初始地图数据
        /// </summary>
        public TempMapData originMapData;
        /// <summary>
        /// 章
        /// </summary>
        public EChapter currentChapter;
        /// <summary>
        /// 天
        /// </summary>
        public int currentDay;
        /// <summary>
        /// 当前时段
        /// </summary>
        public ETimePeriod currentTimePeriod;
        /// <summary>
        /// 当前时段计时器（落日馈赠不会切换时段也要累积）
        /// </summary>
        public float timePeriodCount;
        /// <summary>
        /// 暂停时段自动切换标记
        /// </summary>
        public bool timePeriodStopFlag;
        /// <summary>
        /// 当前时灵角色Id
        /// </summary>
        public EPlayerId currentShiLingId;
        /// <summary>
        /// 当前主角角色id
        /// </summary>
        public EPlayerId currentHeroId;
        /// <summary>
        /// 场景BGM锁定情况
        /// </summary>
        public int bgmLock;
        /// <summary>
        /// 允许风格属性设置
        /// </summary>
        public bool allowStyleAttributeSetting;
        /// <summary>
        /// 禁用话痨
        /// </summary>
        public bool forbiddenNpcMurmur;
        /// <summary>
        /// 装饰品线索的装饰碎片数量
        /// </summary>
        public Dictionary<EDecorateType, uint> decorateDic;
        #endregion 基本信息

        #region 主系统
        /// <summary>
        /// 游戏开放信息数据
        /// </summary>
        public OpenData openData = new OpenData();

        #region 任务、任务奖励
        /// <summary>
        /// 正在做的任务列表Id
        /// </summary>
        public HashSet<int> taskIdSet = new HashSet<int>();
        /// <summary>
        /// 已经完成的任务列表Id
        /// </summary>
        public HashSet<int> finishedTask = new HashSet<int>();

        #endregion 任务、任务奖励

        #region 玩家风格数据（弃置）

        /// <summary>
        /// 角色风格信息
        /// </summary>
        public CharacterStyle characterStyle = new CharacterStyle();

        #endregion 玩家风格数据（弃置）

        #region 玩家数据

        /// <summary>
        /// 玩家主系统信息
        /// </summary>
        public PlayerData playerData = new PlayerData();

        /// <summary>
        /// 统一背包
        /// </summary>
        public BagData bagData = new BagData();

        /// <summary>
        /// 武器
        /// </summary>
        public WeaponData weaponData = new WeaponData();
        #endregion 玩家数据

        #region 任务信息
        public MissionInfo missionInfo = new MissionInfo();
        #endregion 任务信息

        #region 对话记录
        public List<DialogLog> dialogLogList = new List<DialogLog>();
        #endregion 对话记录

        #region 商店信息
        public DealData dealData = new DealData();
        #endregion 商店信息
        #endregion 主系统

        #region NPC信息
        /// <summary>
        /// NPC信息
        /// </summary>
        public Dictionary<int, NpcInfo> npcInfoDic = new Dictionary<int, NpcInfo>();
        #endregion NPC信息

        #region 二级地图
        /// <summary>
        /// 二级地图信息
        /// </summary>
        public Dictionary<ESecondMapType, SecondMapInfo> secondMapDic = new Dictionary<ESecondMapType, SecondMapInfo>();
        #endregion 二级地图

        #region 对话管理器

        /// <summary>
        /// 已经弹出显示过的对话
        /// </summary>
        public HashSet<uint> dialogAppeared = new HashSet<uint>();
        /// <summary>
        /// 已经选择过的选项（无限重复）
        /// </summary>
        public HashSet<uint> dialogOptionNoRepeatChecked = new HashSet<uint>();
        /// <summary>
        /// 已经选择过的选项（用过即消）
        /// </summary>
        public HashSet<uint> dialogOptionRepeatedChecked = new HashSet<uint>();
        /// <summary>
        /// 好感度表
        /// </summary>
        public Dictionary<int, int> haoGanDuDic = new Dictionary<int, int>();
        #endregion 对话管理器

        #region 场景角色（房间NPC）
        /// <summary>
        /// Each map holds a permanent and a temporary status dictionary. GetResourceStatus checks
        /// the permanent one first.
        /// </summary>
        public Dictionary<EGameMap, ResourceStatus> resourceDic = new Dictionary<EGameMap, ResourceStatus>();
        #endregion 场景角色（房间NPC）

        #region 话痨信息
        public HashSet<string> murmurRecordSet = new HashSet<string>();
        public HashSet<string> murmurExpressRecordSet = new HashSet<string>();
        public Dictionary<EGameMap, int> roomArriveTimes = new Dictionary<EGameMap, int>();
        #endregion 话痨信息

        #region 小游戏
        public Dictionary<EMiniGameType, bool> miniGameResult = new Dictionary<EMiniGameType, bool>();
        #endregion 小游戏

        #region 战斗内容
        /// <summary>
        /// 每张地图上的怪物内容
        /// </summary>
        public Dictionary<EGameMap, List<MapEnemyPoint>> enemyDic = new Dictionary<EGameMap, List<MapEnemyPoint>>();
        #endregion 战斗内容

        /// <summary>
        /// A SaveData created with new has no originMapData, so it counts as invalid until that
        /// field is filled.
        /// </summary>
        public bool CheckValid()
        {
            return originMapData != null;
        }

        /// <summary>
        /// A character is in the team only if it is the current hero or the current time-soul.
        /// </summary>
        public bool CheckInTeam(EPlayerId playerId)
        {
            return (playerId == currentHeroId || playerId == currentShiLingId);
        }

        /// <summary>
        /// 增加有缺省值的新信息（供测试用）
        /// </summary>
        public void InitAdditionalInfo()
        {
            // The nested objects openData, playerData, dealData, missionInfo and bagData are
            // assumed to be non-null; only their inner containers are recreated here.
            if (openData.interactiveFobidden == null)
            {
                openData.interactiveFobidden = new HashSet<int>();
            }
            if (openData.openKeySet == null)
                openData.openKeySet = new HashSet<EOpenKey>();

            if (playerData.keSkillSet == null)
                playerData.keSkillSet = new HashSet<RoleStateShiLing>();

            if (enemyDic == null)
            {
                enemyDic = new Dictionary<EGameMap, List<MapEnemyPoint>>();
            }

            if (dealData.systemItemDic == null)
            {
                dealData.systemItemDic = new Dictionary<int, List<ItemData>> ();
            }

            if (missionInfo.groupLogItemDic == null)
            {
                missionInfo.groupLogItemDic = new Dictionary<int, MissionGroupLog>();
            }

            if (dialogLogList == null)
            {
                dialogLogList = new List<DialogLog>();
            }

            if(bagData.ornamentStrengthens == null)
            {
                bagData.ornamentStrengthens = new Dictionary<uint, OrnamentStrengthen>();
            }

            // Any bag item with id 500 or above is forced to the 装饰 type; for example, 512 changes
            // and 499 keeps its stored type.
            foreach (var item in bagData.items.Values)
            {
                if(item.itemId >= 500)
                {
                    item.itemType = EItemType.装饰;
                }
            }

            // The keys are copied to a list first, because removing from npcInfoDic while
            // enumerating it would throw InvalidOperationException.
            var npcIdList = new List<int>();
            npcIdList.AddRange(npcInfoDic.Keys);
            foreach (var npcId in npcIdList)
            {
                var npcConfig = FTConfig.npcData.GetNpcConfig(npcId);
                // NPCs with no config entry are dropped. The others get characterId set to their
                // key if it is 0, and their npcConfig is reloaded from the table on every call.
                if (npcConfig == null)
                {
                    npcInfoDic.Remove(npcId);
                }
                else
                {
                    var npcInfo = npcInfoDic[npcId];
                    if (npcInfo.characterId == 0)
                    {
                        npcInfo.characterId = npcId;
                    }
                    npcInfo.npcConfig = npcConfig;//跟随表格
                }
            }


            foreach (var item in playerData.infoDic.Values)
            {
                // Stored GasBase values above 1 are clamped to 1; for example, 1.5 becomes 1.
                if (item.attr.GasBase > 1)
                {
                    item.attr.GasBase = 1;
                }
                var pocket = item.pocket;
                // tableDic is rebuilt from idList on each call, and ids of 0 are skipped. A
                // non-zero id repeated in idList would make Add throw ArgumentException. The same
                // rule holds for the ornament loop below.
                pocket.tableDic = new Dictionary<uint, ItemTable>();
                foreach (var itemId in pocket.idList)
                {
                    if (itemId > 0)
                    {
                        var table = TableService.GetItemTable(itemId);
                        pocket.tableDic.Add(itemId, table);
                    }
                }

                var ornament = item.ornament;
                ornament.tableDic = new Dictionary<uint, OrnamentTable>();
                foreach (var itemId in ornament.idList)
                {
                    if (itemId > 0)
                    {
                        var table = TableService.GetOrnamentTable(itemId);
                        ornament.tableDic.Add(itemId,table);
                    }
                }
            }
        }

        public void OpenCharacter(int characterId)
        {
            // The character is always opened in openData first, even for non-player ids and
            // players that already have data.
            openData.OpenCharacter(characterId);//打开角色
            if (FTHelper.IsPlayer(characterId))
            {
                var playerId = (EPlayerId)characterId;
                if (playerData.infoDic.ContainsKey(playerId))
                {
                    // An existing player is never rebuilt, so calling this again keeps its level,
                    // stats and gear.
                    return;
                }
                var playerInfo = new PlayerInfo(playerId);
                var table = FTConfig.GetPlayerConfigItem(characterId);

                int pocketSolotCount = 3;//每个玩家基础3个槽位
                if (FTHelper.IsTimeSoul(characterId))
                {
                    pocketSolotCount = 1;//但是时灵只有1个
                }
                playerInfo.pocket = new PocketInfo(pocketSolotCount);
                playerInfo.ornament = new OrnamentInfo(1);//基础装饰物槽位+1（注意应该做一个封装，将所有槽位的增减维护在一处）
                // The starting level is 13 for id 50, with its HP scaled by a table rate, 5 for id
                // 49, and 1 for everyone else.
                var level = 1;
                var hpRate = 1f;
                if (characterId == 50)
                {
                    level = 13;//薄暮默认13级
                    hpRate = TableService.Instance.GetSegaHpInitialRate();
                }
                else if (characterId == 49)
                {
                    level = 5;//东生默认5级
                }
                else
                {
                    level = 1;//所有角色默认1级，如果未来有默认级别不为1的，在这里修改
                }
                PlayerAttribute playerAttribute = new PlayerAttribute(characterId);
                playerAttribute.InitLevelAttribute(level);
                var levelTable = FTConfig.GetPlayerLevelTable(characterId, level);
                playerAttribute.LevelExp = levelTable.expNeed;
                // HP starts at HPBase times hpRate, rounded. For example, HPBase 200 with rate 0.5
                // gives 100, while a rate of 1 gives full HP. Gas starts full.
                playerAttribute.HP = Mathf.RoundToInt(playerAttribute.HPBase * hpRate);
                playerAttribute.Gas = playerAttribute.GasBase;

                playerInfo.attr = playerAttribute;
                playerData.infoDic.Add(playerId, playerInfo);

                // Id 1 gets weapons 8 and 11 added to the bag, and both are registered in
                // weaponData. Only 8 is equipped and receives its 射击 bullet capacity; 11 is
                // registered with 0. Id 1 also becomes the current hero.
                if (characterId == 1)
                {
                    uint[] weaponAry = new uint[] { 8, 11 };
                    foreach (var weaponId in weaponAry)
                    {
                        bagData.AddItem(new ItemData(weaponId, 1, EItemType.装备));
                        int bulletCapacity = 0;
                        if(weaponId==8) //手枪
                        {
                            playerInfo.weaponId = weaponId;
                            bulletCapacity = table.GetWeaponConfig(weaponId).GetWeaponAttack(ERoleState.射击).bulletCapacity;
                        }
                        weaponData.InitWeapon(characterId, weaponId, bulletCapacity);
                    }
                    currentHeroId = (EPlayerId)characterId;
                }
                else if (characterId == 3)
                {
                    playerInfo.weaponId = 10;//铸神炮
                }
                else if (characterId == 2)
                {
                    playerInfo.weaponId = 7;
                    // Id 2 becomes the current time-soul, with weapon 7 and the 红莲 skill style.
                    currentShiLingId = (EPlayerId)characterId;
                    playerInfo.skill = new SkillInfo(ESkillStyle.红莲);
                    playerInfo.skill.normalSkill = ERoleState.朝阳普攻;
                    playerInfo.skill.specialSkill = ERoleState.朝阳特技;
                }
                else if(characterId == 51)
                {
                    playerInfo.weaponId = 9;//炎脉刀
                    playerInfo.skill = new SkillInfo(ESkillStyle.浮叶);
                    playerInfo.skill.normalSkill = ERoleState.滴水普攻;
                    playerInfo.skill.specialSkill = ERoleState.滴水特技;

                    // Id 51 copies its experience and level from the 红莲 entry, so 红莲 must already
                    // be in infoDic or the indexer throws. The level, HP and slot counts set
                    // earlier are replaced by the inherited ones, and HP is filled to HPBase.
                    var attr = playerInfo.attr;
                    var fromPlayerInfo = playerData.infoDic[EPlayerId.红莲];
                    var fromAttr = fromPlayerInfo.attr;
                    attr.NowExp = fromAttr.NowExp;
                    attr.InitLevelAttribute(fromAttr.Level);
                    attr.HP = attr.HPBase;//解锁时自动补满血
                    playerInfo.skill.AddPoint(fromPlayerInfo.skill.totalPoint);//继承点数
                    playerInfo.ornament = new OrnamentInfo(fromPlayerInfo.ornament.slotCount);//继承槽位
                    playerInfo.pocket = new PocketInfo(fromPlayerInfo.pocket.slotCount);
                    SaveService.UpdateAchievement(EAchievement.获得浮叶风格);
                }
            }
        }
        public NpcInfo GetNpcInfo(int characterId)
        {
            // The entry is created on first request, even when no config exists; npcConfig is then
            // null.
            AddNpcInfo(characterId);
            if (npcInfoDic.ContainsKey(characterId))
            {
                return npcInfoDic[characterId];
            }
            return null;
        }

        public void InitNpcPos(int characterId)
        {
            AddNpcInfo(characterId);
            // Only NPCs that have a config get default positions.
            if (npcInfoDic[characterId].npcConfig != null)
            {
                npcInfoDic[characterId].InitDefaultPos();
            }         
        }

        void AddNpcInfo(int characterId)
        {
            if (!npcInfoDic.ContainsKey(characterId))
            {
                var info = new NpcInfo(characterId);
                info.npcConfig = FTConfig.npcData.GetNpcConfig(characterId);
                npcInfoDic.Add(characterId, info);
            }
        }

        public void AddDialogLog(int characterId, uint dialogId)
        {
            dialogLogList.Add(new DialogLog(characterId, dialogId));
            // The log keeps the newest 200 entries. Adding the 201st removes the oldest from the
            // front.
            int maxCount = 200;
            while (dialogLogList.Count > maxCount)
            {
                dialogLogList.RemoveAt(0);
            }
        }

        /// <summary>
        /// 更新资源状态
        /// </summary>
        /// <param name="mapId"></param>
        /// <param name="characterId"></param>
        /// <param name="resourceStatus"></param>
        public void UpdateResourceStatus(EGameMap mapId, int characterId, EResourceStatus resourceStatus, bool isTemp)
        {
            // The map entry is created on first use. Remove followed by Add overwrites any earlier
            // status for this character in the chosen dictionary.
            if (!resourceDic.ContainsKey(mapId))
            {
                resourceDic.Add(mapId, new ResourceStatus());
            }
            var dic = resourceDic[mapId].GetStatusDic(isTemp);
            if (dic.ContainsKey(characterId))
            {
                dic.Remove(characterId);
            }
            dic.Add(characterId, resourceStatus);
        }

        /// <summary>
        /// 获取资源状态
        /// </summary>
        /// <param name="mapId"></param>
        /// <param name="characterId"></param>
        /// <returns></returns>
        public EResourceStatus GetResourceStatus(EGameMap mapId, int characterId)
        {
            if (resourceDic.ContainsKey(mapId))
            {
                var roomData = resourceDic[mapId];
                // When a character has both kinds of status, the permanent one wins. With no entry
                // at all the result is None.
                if (roomData.statusPermanentDic.ContainsKey(characterId))
                {
                    return roomData.statusPermanentDic[characterId];
                }
                else if (roomData.statusTemporaryDic.ContainsKey(characterId))
                {
                    return roomData.statusTemporaryDic[characterId];
                }
            }
            return EResourceStatus.None;
        }

        /// <summary>
        /// 清空临时资源（到了新的一天）
        /// </summary>
        public void ClearTemporaryResourceStatus()
        {
            // Only the temporary statuses are emptied; the map entries and permanent statuses
            // stay.
            foreach (var item in resourceDic.Values)
            {
                item.statusTemporaryDic.Clear();
            }
        }

        /// <summary>
        /// 获取该节点最新id
        /// </summary>
        /// <returns></returns>
        public SecondMapNode GetSecondMapCurrentNode(ESecondMapType secondMapType)
        {
            // This getter has a side effect. On the first call for a second-map type, it records
            // the config's start node as the current node.
            var mapConfig = FTConfig.secondMapData.GetConfig(secondMapType);
            int nodeId;
            if (secondMapDic.ContainsKey(secondMapType))
            {
                nodeId = secondMapDic[secondMapType].currentNodeId;
                return mapConfig.GetMapNode(nodeId);
            }
            else
            {
                var startNode = mapConfig.GetStartNode();
                SetSecondMapCurrentNodeByNode(secondMapType, startNode.id);
                return startNode;
            }
        }

        /// <summary>
        /// 设置二级地图当前所在节点(地图)
        /// </summary>
        /// <param name="mapId"></param>
        public void SetSecondMapCurrentNodeByMap(EGameMap mapId)
        {
            // Only maps that fall under one of the three second-map types are handled; any other
            // map leaves secondMapDic unchanged.
            ESecondMapType secondMapType = ESecondMapType.None; 
            if(FTHelper.IsLuShanHu(mapId))
            {
                secondMapType = ESecondMapType.陆珊瑚;
            }else if(FTHelper.IsHongShanLin(mapId))
            {
                secondMapType =ESecondMapType.红杉林;
            }
            else if (FTHelper.IsSwamp(mapId))
            {
                secondMapType = ESecondMapType.沼泽;
            }
            if(secondMapType!= ESecondMapType.None)
            {
                if (!secondMapDic.ContainsKey(secondMapType))
                {
                    secondMapDic[secondMapType] = new SecondMapInfo();
                }
                var mapConfig = FTConfig.secondMapData.GetConfig(secondMapType);

                // The first node whose mapIdStr parses to this map id becomes current; for
                // example, "12" matches map 12. If no node matches, the current node is left as it
                // was. int.Parse throws on a non-numeric string.
                foreach (var mapNode in mapConfig.all)
                {
                    if(!string.IsNullOrEmpty(mapNode.mapIdStr))
                    {
                        var nodeMapId = int.Parse(mapNode.mapIdStr);
                        if(nodeMapId == (int)mapId)
                        {
                            secondMapDic[secondMapType].currentNodeId = mapNode.id;
                            break;
                        }
                    }
                }
            }
        }

        ///<summary>
        ///设置二级地图当前所在节点(节点)
        /// </summary>
        /// <param name="mapId"></param>
        public void SetSecondMapCurrentNodeByNode(ESecondMapType secondMapType, int nodeId)
        {
            // The info is created on demand, so any node id can be recorded, even for a type not
            // seen before.
            if (!secondMapDic.ContainsKey(secondMapType))
            {
                secondMapDic[secondMapType] = new SecondMapInfo();
            }
            secondMapDic[secondMapType].currentNodeId = nodeId;
        }
        
        /// <summary>
        /// 检查二级地图节点是否锁住
        /// </summary>
        /// <param name="nodeId"></param>
        /// <returns></returns>
        public bool CheckSecondMapNodeLock(ESecondMapType secondMapType, int nodeId)
        {
            // A second-map type with no stored info counts as locked.
            if(!secondMapDic.ContainsKey(secondMapType))
            {
                return true;
            }
            return secondMapDic[secondMapType].CheckNodeLock(nodeId);
        }

        /// <summary>
        /// 解锁二级地图节点是否锁住
        /// </summary>
        /// <param name="nodeId"></param>
        /// <returns></returns>
        public void UnlockSecondMapNode(ESecondMapType secondMapType, int nodeId)
        {
            if (!secondMapDic.ContainsKey(secondMapType))
            {
                secondMapDic[secondMapType] = new SecondMapInfo();
            }
            secondMapDic[secondMapType].UnlockNode(nodeId);
        }

        /// <summary>
        /// 除了上述信息，部分信息还要通过其他渠道补充（紧急使用）
        /// </summary>
        public void FillInfo()
        {
            // The skills of 红莲 and 浮叶 are reset to the same pair that OpenCharacter assigns. Each
            // reset is logged at error level with the save name, so skill and saveInfo must be
            // non-null.
            foreach (var item in playerData.infoDic)
            {
                var playerId =  item.Key;
                var playerInfo = item.Value;
                if (playerId == EPlayerId.红莲)
                {
                    playerInfo.skill.normalSkill = ERoleState.朝阳普攻;
                    playerInfo.skill.specialSkill = ERoleState.朝阳特技;
                    Debug.LogError(playerId.ToString() + "-" + saveInfo.name);
                }
                else if (playerId == EPlayerId.浮叶)
                {
                    playerInfo.skill.normalSkill = ERoleState.滴水普攻;
                    playerInfo.skill.specialSkill = ERoleState.滴水特技;
                    Debug.LogError(playerId.ToString() + "-" + saveInfo.name);
                }
            }
        }
    }
    #endregion
}
