/*
 * Holds the static configuration tables and the lookups built on them. Init loads five config
 * files and resets the mission and level caches. The second-map and tower tables load on first
 * request, missions load per chapter on first request, and per-character level lists are built on
 * the first level lookup. InitGameData resets per-run flags whenever a save is set. The character
 * lookups return null, empty or zero results for unknown ids instead of throwing.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.Json;
using System.Text.Json.Serialization;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public static partial class FTConfig
    {
        #region 配置数据
        // 角色（玩家、敌人）技能与物理攻击配置
        public static CharacterConfig characterData;
        // NPC点位
        public static NpcData npcData;
        // 野生动物点位
        public static WildlifeData wildlifeData;
        // 地图（门、敌人、资源点、小地图）
        public static MapData mapData;
        // 武器强化
        public static EquipStrengthenData strengthenData;
        // 二级地图，用到时才读取
        public static SecondMapData secondMapData;
        // 打塔，用到时才读取
        public static TowerData towerData;

        // 各章节的任务数据
        private static Dictionary<int, MissionData> missionDataDic = new Dictionary<int, MissionData>();
        // 各角色按等级排好的等级表
        private static Dictionary<int, List<PlayerLevelTable>> playerLevelDic;
        #endregion

        /// <summary>
        /// 启动时读取配置数据
        /// </summary>
        public static void Init()
        {
            // Each call replaces these tables with freshly read data.
            characterData = ImportConfig<CharacterConfig>("character");
            npcData = ImportConfig<NpcData>("npc");
            wildlifeData = ImportConfig<WildlifeData>("wildlife");
            mapData = ImportConfig<MapData>("map");
            strengthenData = ImportConfig<EquipStrengthenData>("strengthen");
            // Clearing the caches keeps reloaded data from mixing with earlier lookups. Setting
            // the level cache to null forces a rebuild on the next level query.
            missionDataDic.Clear();
            playerLevelDic = null;
        }

        /// <summary>
        /// 设置存档（新游戏、读档）时，清掉上一局的临时状态
        /// </summary>
        public static void InitGameData()
        {
            // The tower level goes back to 1, and all camera, time-stop and dialog flags go back
            // to their idle values.
            stopTimeFlag = false;
            enemyDeadCountOneTimeStop = 0;
            cameraLock = false;
            cameraTimeStopLock = false;
            cameraSizeOffset = 0f;
            isLittleTheater = false;
            allowThunderCloud = false;
            elevatorActive = false;
            chatSign = false;
            leavingClick = false;
            IsInReadingDialog = false;
            currentTowerLevel = 1;
        }

        /// <summary>
        /// 二级地图数据（第一次用到时读取）
        /// </summary>
        public static void InitSecondMapData()
        {
            // The data loads only once. Later calls keep the first result, including the empty
            // object returned when the file is missing.
            if (secondMapData == null)
            {
                secondMapData = ImportConfig<SecondMapData>("secondMap");
            }
        }

        /// <summary>
        /// 打塔数据（第一次用到时读取）
        /// </summary>
        public static void InitTowerData()
        {
            if (towerData == null)
            {
                towerData = ImportConfig<TowerData>("tower");
            }
        }

        /// <summary>
        /// 数据目录（StreamingAssets）中的文件
        /// </summary>
        public static string getDataAssetPath(string fileName)
        {
            return Path.Combine(Application.streamingAssetsPath, fileName);
        }

        /// <summary>
        /// 开发用的本地数据目录（开发存档、地图格子）
        /// </summary>
        public static string getLocalDataPath(string fileName)
        {
            // The path goes one level above the data path, into LocalData.
            return Path.Combine(Application.dataPath, "..", "LocalData", fileName);
        }

        /// <summary>
        /// 读取 data/Config/{name}.gcfg，没有文件时为空数据
        /// </summary>
        private static T ImportConfig<T>(string name) where T : class, new()
        {
            string path = getDataAssetPath("Config/" + name + ".gcfg");
            // A missing file is logged and gives a new T with default fields, so callers get empty
            // data instead of an exception.
            if (!File.Exists(path))
            {
                Debug.Log("没有配置文件：" + path);
                return new T();
            }
            using (FileStream stream = File.OpenRead(path))
            {
                // The deserialized object is cast to T, so a file holding another type throws
                // InvalidCastException.
                return (T)new BinaryFormatter().Deserialize(stream);
            }
        }

        private static SetupConfig LoadSetupConfig()
        {
            // IncludeFields lets public fields of SetupConfig be read, and the converter reads
            // enum values written as names.
            JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
            options.Converters.Add(new JsonStringEnumConverter());
            // File.ReadAllText throws if SetupConfig.json is missing.
            return JsonSerializer.Deserialize<SetupConfig>(File.ReadAllText(getDataAssetPath("SetupConfig.json")), options);
        }

        #region 任务
        /// <summary>
        /// 某章的任务数据
        /// </summary>
        public static MissionData GetMissionData(int chapter)
        {
            MissionData missionData;
            // Each chapter's data is imported once and cached with whatever ImportMission
            // returned.
            if (!missionDataDic.TryGetValue(chapter, out missionData))
            {
                // 序章用新游戏的文件名（UIMain、UIService 设置的 missionOverture）
                string fileName = chapter == (int)EChapter.试玩 ? "missionTrial" : chapter == (int)EChapter.序章 ? "missionOverture" : "missionChapter" + chapter;
                missionData = TrackMgr.ImportMission(fileName);
                missionDataDic.Add(chapter, missionData);
            }
            return missionData;
        }

        public static string GetFlowFileName(EChapter chapter)
        {
            // Flow files follow the same scheme: chapter 2 gives "flowChapter2".
            return chapter == EChapter.试玩 ? "flowTrial" : chapter == EChapter.序章 ? "flowOverture" : "flowChapter" + (int)chapter;
        }

        /// <summary>
        /// 任务组所在章节的名字（日志用）
        /// </summary>
        public static string GetMissionChapterName(int groupId)
        {
            // Integer division maps each block of missionGroupIdRang ids to one chapter. A value
            // with no matching enum member prints as its number.
            EChapter chapter = (EChapter)(groupId / missionGroupIdRang);
            return "【" + chapter + "】";
        }
        #endregion

        #region 角色
        public static PlayerConfigItem GetPlayerConfigItem(int characterId)
        {
            PlayerConfigItem item;
            if (!characterData.player.data.TryGetValue(characterId, out item))
            {
                return null;
            }
            // The level tables are attached to the item on first fetch, so later calls reuse them.
            if (item.playerLevelTables == null)
            {
                item.playerLevelTables = GetPlayerLevelTables(characterId);
            }
            return item;
        }

        public static PlayerLevelTable GetPlayerLevelTable(int characterId, int level)
        {
            List<PlayerLevelTable> list = GetPlayerLevelTables(characterId);
            // Levels are 1-based by position in the sorted list: level 1 is index 0. Zero,
            // negative or too-large levels give null. This matches the level value only when
            // levels start at 1 with no gaps.
            if (level > 0 && level <= list.Count)
            {
                return list[level - 1];
            }
            return null;
        }

        private static List<PlayerLevelTable> GetPlayerLevelTables(int characterId)
        {
            // Built once from every PlayerLevelTable entry, grouped by characterId and sorted by
            // ascending level.
            if (playerLevelDic == null)
            {
                playerLevelDic = new Dictionary<int, List<PlayerLevelTable>>();
                foreach (PlayerLevelTable table in ConfigDataManager.GetDataDictionary<PlayerLevelTable>().Values)
                {
                    if (!playerLevelDic.ContainsKey(table.characterId))
                    {
                        playerLevelDic.Add(table.characterId, new List<PlayerLevelTable>());
                    }
                    playerLevelDic[table.characterId].Add(table);
                }
                foreach (List<PlayerLevelTable> list in playerLevelDic.Values)
                {
                    list.Sort((a, b) => a.level.CompareTo(b.level));
                }
            }
            List<PlayerLevelTable> result;
            // An unknown id gets an empty list that is also stored, so later calls return the same
            // list.
            if (!playerLevelDic.TryGetValue(characterId, out result))
            {
                result = new List<PlayerLevelTable>();
                playerLevelDic.Add(characterId, result);
            }
            return result;
        }

        public static EnemyConfigItem GetEnemyConfigItem(int characterId)
        {
            EnemyConfigItem item;
            if (!characterData.enemy.data.TryGetValue(characterId, out item))
            {
                return null;
            }
            if (item.enemyTable == null)
            {
                // The enemy table is fetched by id on first use. The "as" cast leaves it null when
                // the entry is not an EnemyTable.
                item.enemyTable = ConfigDataManager.GetDataById<EnemyTable>((uint)characterId) as EnemyTable;
            }
            return item;
        }

        /// <summary>
        /// 敌人某等级的属性，没有该等级时取低于它的最高等级
        /// </summary>
        public static EnemyTableFix GetEnemyTable(int characterId, int level)
        {
            EnemyTableFix result = null;
            EnemyTableFix lowest = null;
            // Every entry is scanned on each call. Example: with levels 1, 5 and 10, level 7 gives
            // 5, level 0 falls back to the lowest (1), and no entries give null.
            foreach (EnemyTableFix table in ConfigDataManager.GetDataDictionary<EnemyTableFix>().Values)
            {
                if (table.characterId != characterId)
                {
                    continue;
                }
                // When two entries share a level, the one found first is kept.
                if (table.level <= level && (result == null || table.level > result.level))
                {
                    result = table;
                }
                if (lowest == null || table.level < lowest.level)
                {
                    lowest = table;
                }
            }
            return result ?? lowest;
        }

        /// <summary>
        /// 武器的攻击配置，角色没有配置时只有表数据
        /// </summary>
        public static WeaponConfig GetWeaponConfig(int characterId, uint weaponItemId)
        {
            PlayerConfigItem item = GetPlayerConfigItem(characterId);
            if (item == null)
            {
                // An unknown character gets a config with no physics entries.
                return new WeaponConfig(weaponItemId, new List<PlayerPhysics>());
            }
            return item.GetWeaponConfig(weaponItemId);
        }

        /// <summary>
        /// 武器的弹匣容量
        /// </summary>
        public static int GetWeaponCapacity(int playerId, uint weaponItemId)
        {
            int capacity = 0;
            PlayerConfigItem item = GetPlayerConfigItem(playerId);
            if (item != null)
            {
                // Takes the largest bulletCapacity among entries for this weapon; with no match
                // the result is 0.
                foreach (PlayerPhysics physics in item.physics)
                {
                    if (physics.weaponItemId == weaponItemId && physics.bulletCapacity > capacity)
                    {
                        capacity = physics.bulletCapacity;
                    }
                }
            }
            return capacity;
        }
        #endregion

        /// <summary>
        /// 调试：传送到某个门（场景测试演出由 MovieConverter 按 doorTo 改写）
        /// </summary>
        public static void RelocateDoor(int doorIndex)
        {
            // Each call reloads the test event and converts it for the current map.
            doorTo = doorIndex;
            EventData eventData = TrackMgr.ImportEvent("事件/场景测试");
            GameFacade.GetEventMgr().PlayEvent(MovieConverter.Conver("事件/场景测试", eventData, MapMgr.nowMapId, 0));
        }
    }
}
