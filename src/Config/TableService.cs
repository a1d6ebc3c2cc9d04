/*
 * Wraps ConfigDataManager to fetch config rows by id and to scan whole tables for rows that match
 * a condition. Id getters cast with as, so a row of another type comes back null. Scanning methods
 * walk the table dictionary on every call and sort by id where display order matters. File-list
 * helpers read names from folders under the data asset path and never return an empty list.
 * Constant getters read row 1 of ConstTable on every call.
 */
using System.Collections.Generic;
using System.IO;
using Stars;

namespace LORVETRO
{
    /// <summary>
    /// 配置表服务：按id取表行，以及常量表中的数值
    /// </summary>
    public class TableService : SingletonMonoBehaviour<TableService>
    {
        #region 按id取表
        public static ItemTable GetItemTable(uint id)
        {
            return ConfigDataManager.GetDataById<ItemTable>(id) as ItemTable;
        }

        public static CharacterTable GetCharacterTable(uint id)
        {
            return ConfigDataManager.GetDataById<CharacterTable>(id) as CharacterTable;
        }

        public static EquipTable GetEquipTable(uint id)
        {
            return ConfigDataManager.GetDataById<EquipTable>(id) as EquipTable;
        }

        public static ConsumeTable GetConsumeTable(uint id)
        {
            return ConfigDataManager.GetDataById<ConsumeTable>(id) as ConsumeTable;
        }

        public static OrnamentTable GetOrnamentTable(uint id)
        {
            return ConfigDataManager.GetDataById<OrnamentTable>(id) as OrnamentTable;
        }

        public static OrnamentEntryTable GetOrnamentEntryTable(uint id)
        {
            return ConfigDataManager.GetDataById<OrnamentEntryTable>(id) as OrnamentEntryTable;
        }

        public static DialogTable GetDialogTable(uint id)
        {
            return ConfigDataManager.GetDataById<DialogTable>(id) as DialogTable;
        }

        public static DialogOptionTable GetDialogOptionTable(uint id)
        {
            return ConfigDataManager.GetDataById<DialogOptionTable>(id) as DialogOptionTable;
        }

        public static MapTable GetMapTable(uint id)
        {
            return ConfigDataManager.GetDataById<MapTable>(id) as MapTable;
        }

        public static AudioTable GetAudioTable(uint id)
        {
            return ConfigDataManager.GetDataById<AudioTable>(id) as AudioTable;
        }

        public static BuffTable GetBuffTable(uint id)
        {
            return ConfigDataManager.GetDataById<BuffTable>(id) as BuffTable;
        }

        public static FoodTable GetFoodTable(uint id)
        {
            return ConfigDataManager.GetDataById<FoodTable>(id) as FoodTable;
        }

        /// <summary>
        /// 下一句对话：同组内序号为index的对话，一般就是id那一行
        /// </summary>
        public DialogTable GetDialogTableByIndex(uint id, int index)
        {
            DialogTable table = GetDialogTable(id);
            // Fast path: the row with this exact id is used when its index already matches.
            if (table != null && table.index == index)
            {
                return table;
            }
            DialogTable result = null;
            foreach (DialogTable item in ConfigDataManager.GetDataDictionary<DialogTable>().Values)
            {
                // Otherwise the matching-index row with the smallest id not below id is chosen.
                // For id 105 and index 3, with rows 107 and 110 both at index 3, the result is
                // 107.
                if (item.index == index && item.id >= id && (result == null || item.id < result.id))
                {
                    result = item;
                }
            }
            // With no match, falls back to the row at id itself, which may be null.
            return result ?? table;
        }

        /// <summary>
        /// 金色飞贼可掉落的消耗品
        /// </summary>
        public static List<ConsumeTable> GetSnitchDropTable()
        {
            List<ConsumeTable> list = new List<ConsumeTable>();
            foreach (ConsumeTable item in ConfigDataManager.GetDataDictionary<ConsumeTable>().Values)
            {
                // Only the exact value 1 counts, so other non-zero values are skipped.
                if (item.snitchDrop == 1)
                {
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>
        /// 某个页签（炼金等级，从0开始）的炼金配方
        /// </summary>
        public List<AlchemyTable> GetAlchemyTablesByLevel(int tabIndex)
        {
            List<AlchemyTable> list = new List<AlchemyTable>();
            foreach (AlchemyTable item in ConfigDataManager.GetDataDictionary<AlchemyTable>().Values)
            {
                // Tabs start at 0 while levels start at 1, so tab 0 lists level-1 formulas.
                if (item.level == tabIndex + 1)
                {
                    list.Add(item);
                }
            }
            // Dictionary order is not relied on; sorting by id fixes the display order.
            list.Sort((a, b) => a.id.CompareTo(b.id));
            return list;
        }

        /// <summary>
        /// 某个页签（食谱类型，从0开始）的食谱
        /// </summary>
        public List<RecipeTable> GetRecipeTablesByType(int tabIndex)
        {
            List<RecipeTable> list = new List<RecipeTable>();
            foreach (RecipeTable item in ConfigDataManager.GetDataDictionary<RecipeTable>().Values)
            {
                // Same offset as alchemy: tab 1 lists recipeType 2.
                if (item.recipeType == tabIndex + 1)
                {
                    list.Add(item);
                }
            }
            list.Sort((a, b) => a.id.CompareTo(b.id));
            return list;
        }

        /// <summary>
        /// 战力不超过fighting的敌人中战力最高的一个，没有则取战力最低的
        /// </summary>
        public int GetEnemyIdByFighting(int fighting)
        {
            EnemyTable best = null;
            EnemyTable lowest = null;
            foreach (EnemyTable item in ConfigDataManager.GetDataDictionary<EnemyTable>().Values)
            {
                // Both candidates are tracked in one pass. With fightings 50, 80 and 120 and input
                // 100, best is 80. Strict comparisons keep the first row seen on ties.
                if (item.fighting <= fighting && (best == null || item.fighting > best.fighting))
                {
                    best = item;
                }
                if (lowest == null || item.fighting < lowest.fighting)
                {
                    lowest = item;
                }
            }
            EnemyTable result = best ?? lowest;
            // With input 30 no row qualifies, so lowest (50) is returned. An empty table returns
            // 0.
            return result == null ? 0 : (int)result.id;
        }

        /// <summary>
        /// 数据文件路径映射
        /// </summary>
        public DataFileTable GetDataFileTable(string path)
        {
            // Linear scan using exact string equality; the first match in dictionary order wins.
            foreach (DataFileTable item in ConfigDataManager.GetDataDictionary<DataFileTable>().Values)
            {
                if (item.path == path)
                {
                    return item;
                }
            }
            return null;
        }
        #endregion

        #region 数据目录中的列表
        /// <summary>
        /// 测试存档（data/SaveEntry/*.gsave）
        /// </summary>
        public static List<string> GetSaveEntryList()
        {
            return GetFileNames("SaveEntry", "*.gsave");
        }

        /// <summary>
        /// 测试演出（data/Movies/测试/*.gmov）
        /// </summary>
        public static List<string> GetMovieFileList()
        {
            return GetFileNames("Movies/测试", "*.gmov");
        }

        private static List<string> GetFileNames(string folder, string pattern)
        {
            List<string> list = new List<string>();
            string path = FTConfig.getDataAssetPath(folder);
            if (Directory.Exists(path))
            {
                // Names are returned without directory or extension.
                foreach (string file in Directory.GetFiles(path, pattern))
                {
                    list.Add(Path.GetFileNameWithoutExtension(file));
                }
                list.Sort();
            }
            // A missing folder or no matching files yields the single entry "无", so callers get
            // that name rather than an empty list.
            if (list.Count == 0)
            {
                list.Add("无");
            }
            return list;
        }
        #endregion

        #region 常量表
        /// <summary>
        /// Fetched again on every access, not cached. If row 1 is absent or not a ConstTable, each
        /// getter below throws NullReferenceException.
        /// </summary>
        private ConstTable Const => ConfigDataManager.GetDataById<ConstTable>(1) as ConstTable;

        public float GetKeMax() => Const.keMax;
        public float GetKeHpRate() => Const.keHpRate;
        public int GetHPKeSplitUnit() => Const.hpKeSplitUnit;
        public float GetStopTimeSecond() => Const.stopTimeSecond;
        public float GetTimePeriodRange() => Const.timePeriodRange;
        public float GetLacerationInterval() => Const.lacerationInterval;
        public int GetLacerationHarm() => Const.lacerationHarm;
        public float GetToriAutoGasTime() => Const.toriAutoGasTime;
        public float GetToriAutoGasBuff() => Const.toriAutoGasBuff;
        public float GetToriAutoHpRate() => Const.toriAutoHpRate;
        public float GetToriDownToRestTime() => Const.toriDownToRestTime;
        public float GetToriDownHpReturnRate() => Const.toriDownHpReturnRate;
        public float GetSegaHpInitialRate() => Const.segaHpInitialRate;
        public float GetSegaHpReturnRate() => Const.segaHpReturnRate;
        public float GetFollowDistance() => Const.followDistance;
        public float GetFollowDetectDistance() => Const.followDetectDistance;
        public float GetMurMurInterval() => Const.murmurInterval;
        public float GetItemCDTime() => Const.itemCDTime;
        public int GetMaxPlayerLevel() => Const.maxPlayerLevel;
        public int GetMaxSaveSlot() => Const.maxSaveSlot;
        public int GetThunderCloudHarm() => Const.thunderCloudHarm;
        public float GetSwampGasHarm() => Const.swampGasHarm;
        public int GetGroundThornHarm() => Const.groundThornHarm;
        public float GetGroundThornInterval() => Const.groundThornInterval;
        public int GetChiWenHarm() => Const.chiWenHarm;
        public float GetChiWenHiRange() => Const.chiWenHitRange;
        public int GetBombBarrelHarm() => Const.bombBarrelHarm;
        public float GetBombBarrelHiRange() => Const.bombBarrelHitRange;
        public float GetBossLine3TimeCount() => Const.bossLine3TimeCount;
        #endregion
    }
}
