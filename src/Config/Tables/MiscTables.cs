/*
 * Declares serializable row classes for configuration tables. Each class implements IConfig and is
 * keyed by a uint id field. Fields are public so a loader can fill them directly, and the classes
 * carry no behaviour. Several rows pair a readable string with a uint LK field, and ConstTable
 * gathers tuning numbers into a single row.
 */
using System;

namespace LORVETRO
{
    /// <summary>
    /// 地图表，id为EGameMap
    /// </summary>
    [Serializable]
    public class MapTable : IConfig
    {
        /// <summary>
        /// Stores an EGameMap value as uint. Because the field is unsigned, EGameMap.Name (-1) has
        /// no direct form here; a cast would turn it into 4294967295.
        /// </summary>
        public uint id;
        public string mapName;
        public uint mapNameLK;
        public string mapLevelName;
        public uint mapLevelNameLK;
        // 1：进入地图时显示地图名
        public int showName;
    }

    /// <summary>
    /// 电梯表，id为楼层（从1开始）
    /// </summary>
    [Serializable]
    public class ElevatorTable : IConfig
    {
        /// <summary>
        /// This is the floor number, starting at 1. The map the floor belongs to is held separately
        /// in mapId.
        /// </summary>
        public uint id;
        /// <summary>
        /// Holds a map id in the same numbering as MapTable.id, so it can be matched against
        /// EGameMap values.
        /// </summary>
        public uint mapId;
        // 到达该层时出现的门
        public int doorIndex;
        public string name;
        public uint nameLK;
    }

    /// <summary>
    /// 声音表
    /// </summary>
    [Serializable]
    public class AudioTable : IConfig
    {
        public uint id;
        public string name;
        public string fileType;
        public string pathPrefix;
        public float defaultVolume;
    }

    /// <summary>
    /// 数据文件表：发布版中数据文件路径到实际文件的映射
    /// </summary>
    [Serializable]
    public class DataFileTable : IConfig
    {
        public uint id;
        public string path;
        public string filePath;
    }

    /// <summary>
    /// 常量表（只有一行，id为1）
    /// </summary>
    [Serializable]
    public class ConstTable : IConfig
    {
        public uint id;
        /// <summary>
        /// The tuning values below are read from this one row. A second row would give some ids
        /// other than 1.
        /// </summary>
        public float keMax;
        public float keHpRate;
        public int hpKeSplitUnit;
        public float stopTimeSecond;
        public float timePeriodRange;
        public float lacerationInterval;
        public int lacerationHarm;
        public float toriAutoGasTime;
        public float toriAutoGasBuff;
        public float toriAutoHpRate;
        public float toriDownToRestTime;
        public float toriDownHpReturnRate;
        public float segaHpInitialRate;
        public float segaHpReturnRate;
        public float followDistance;
        public float followDetectDistance;
        public float murmurInterval;
        public float itemCDTime;
        public int maxPlayerLevel;
        public int maxSaveSlot;
        public int thunderCloudHarm;
        public float swampGasHarm;
        public int groundThornHarm;
        public float groundThornInterval;
        public int chiWenHarm;
        public float chiWenHitRange;
        public int bombBarrelHarm;
        public float bombBarrelHitRange;
        public float bossLine3TimeCount;
    }
}
