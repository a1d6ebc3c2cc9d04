/*
 * Serializable map layout data: MapData keeps a MapConfig for each game map, plus global and mini
 * map configs, and each MapConfig holds door, enemy and resource settings. Door indexes are shared
 * across all maps, so GetDoor and GetNewDoorIndex scan every map's door list. Fields marked
 * NonSerialized hold selection state and derived text that live only in memory and are not saved.
 * Grid cells are stored as SVector3Int and converted to Vector3Int sets on request.
 */
using System.Collections.Generic;
using UnityEngine;
using Stars;
using UnityEngine.Tilemaps;

namespace LORVETRO
{
    [System.Serializable]
    public class MapData
    {
        public Dictionary<EGameMap, MapConfig> data = new Dictionary<EGameMap, MapConfig>();
        public Dictionary<EGlobalMap, MapGlobalConfig> global = new Dictionary<EGlobalMap, MapGlobalConfig>();
        public Dictionary<EMiniMap, MapMiniConfig> mini = new Dictionary<EMiniMap, MapMiniConfig>();
        /// <summary>
        /// Selection state; not saved, so it falls back to enum defaults after loading.
        /// </summary>
        [System.NonSerialized]
        public EMapRange selectedMapRange;
        [System.NonSerialized]
        public EGameMap selectedMap;
        [System.NonSerialized]
        public EGlobalMap selectedGlobalMap;
        [System.NonSerialized]
        public EMiniMap selectedMiniMap;
        /// <summary>
        /// Searches every map for the door with this index and returns the first one found, or null
        /// if no map has it.
        /// </summary>
        public MapDoor GetDoor(int doorIndex)
        {
            foreach (var pair in data)
            {
                foreach (var door in pair.Value.door.doorList)
                {
                    if (door.index == doorIndex)
                    {
                        return door;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the smallest positive index that no door uses. It only moves past values it
        /// finds in use and repeats full passes until a pass finds no match: with doors 1, 2 and 4
        /// it reaches 3, and the next pass with 3 finds nothing.
        /// </summary>
        public int GetNewDoorIndex()
        {
            bool flag = false;
            int index = 1;
            while (!flag)
            {
                flag = true;
                foreach (var pair in data.Values)
                {
                    foreach (var door in pair.door.doorList)
                    {
                        if (door.index == index)
                        {
                            index++;
                            flag = false;
                        }
                    }
                }
            }
            return index;
        }
        public MapGlobalConfig GetGlobalConfig(EGlobalMap map)
        {
            if (global.ContainsKey(map))
            {
                return global[map];
            }
            return null;
        }
        public MapMiniConfig GetMiniConfig(EMiniMap map)
        {
            if (mini.ContainsKey(map))
            {
                return mini[map];
            }
            return null;
        }
        /// <summary>
        /// Returns the first non-null room resource across the mini configs, in dictionary
        /// enumeration order, or null.
        /// </summary>
        public MapMiniResource GetMiniResource(EGameMap mapId)
        {
            foreach (var miniConfig in this.mini.Values)
            {
                MapMiniResource res = miniConfig.GetRoomResource(mapId);
                if (res != null)
                {
                    return res;
                }
            }
            return null;
        }
    }
    [System.Serializable]
    public class MapConfig
    {
        public EGameMap mapId;
        public EMapType mapType;
        public EGlobalMap globalMap;
        public EMiniMap miniMap;
        public bool leavableWhenEnemyAllDead;
        public MapDoorConfig door = new MapDoorConfig();
        public MapEnemyConfig enemy = new MapEnemyConfig();
        public MapResourceConfig resource = new MapResourceConfig();
        public int selectedDoorItem = -1;
        public int selectedResourceItem = -1;
        public MapConfig(EGameMap mapId)
        {
            this.mapId = mapId;
        }
        /// <summary>
        /// Matches points by the integer value of resourceId against the argument; returns null
        /// when none match.
        /// </summary>
        public MapResourcePoint GetResource(int characterId)
        {
            foreach (var res in resource.points)
            {
                if ((int)res.resourceId == characterId)
                {
                    return res;
                }
            }
            return null;
        }
    }
    [System.Serializable]
    public class MapEnemyConfig : ClonableObject
    {
        public List<MapEnemyPoint> movePoints = new List<MapEnemyPoint>();
        public List<MapEnemyRandom> randomEntries = new List<MapEnemyRandom>();
        public int randomNum;
        public int timeInterval = 5;
        public SVector2 battleCenter;
        public float battleRange;
        public bool isCycle;
        /// <summary>
        /// Counts only the fixed movePoints; randomEntries and randomNum are not included.
        /// </summary>
        public int GetAllCount()
        {
            return movePoints.Count;
        }
    }
    [System.Serializable]
    public class MapEnemyRandom
    {
        public EEnemyId enemyId;
        /// <summary>
        /// Every new random entry starts with weight 1.
        /// </summary>
        public int weight = 1;
    }
    [System.Serializable]
    public class MapEnemyPoint
    {
        public SVector2 position;
        public EEnemyId enemyId;
        public bool forbiddenNear;
        public bool defaultBatch;
        public float delayTime;
        public int level = 1;
        public float range = 1;
    }
    [System.Serializable]
    public class MapDoorConfig : ClonableObject
    {
        public List<MapDoor> doorList = new List<MapDoor>();
    }
    [System.Serializable]
    public class MapDoor
    {
        public int index;
        public EDoorId doorId;
        public EGameMap mapId;
        public int nextDoorIndex;
        public SVector2 bornPos;
        public EDirection bornDirection;
        public bool needKey;
        public string movieExit;
        public string movieEnter;
        public uint itemId;
        public EItemType itemType;
        public ETimePeriod timePeriod;
        public string missionRemoveTP;    //完成任务时移除
        public string missionCond;        //解锁条件
        public string missionMovie;       //任务过场动画
        public bool isSecondMapExit;      //二级地图出口
        public ESecondMapType secondMapType;
        public EMapRange mapRange;
        [System.NonSerialized]
        public EItemType itemTypeLast;
        [System.NonSerialized]
        public EMapRange selectedMapRange;

        /// <summary>
        /// Joins the map and door enum names with '-'.
        /// </summary>
        public string GetName()
        {
            return mapId.ToString() + "-" + doorId.ToString();
        }
    }
    [System.Serializable]
    public class MapDoorSelector
    {
        public int doorIndex;
        public EMapRange mapRange;
        [System.NonSerialized]
        public EMapRange selectedMapRange;
        [System.NonSerialized]
        public Dictionary<int, string> doorIndexNameDic = new Dictionary<int, string>();
    }
    [System.Serializable]
    public class MapResourceConfig
    {
        public List<MapResourcePoint> points = new List<MapResourcePoint>();
    }
    [System.Serializable]
    public class MapResourcePoint : ClonableObject
    {
        public EResouceId resourceId;         //资源id
        public EResourceType resourceType;       //资源类型
        public EResourceDirection resourceDirection;   //资源方向（只有面对方向和朝向两种情况）
        public SVector2 position;    //资源坐标
        public float rotation;       //旋转角度
        public List<DropConfig> dropConfigs = new List<DropConfig>();//掉落配置
        public bool allowBroken;   //允许破坏
        public SVector2 posOffset;     //碰撞器偏移值
        /// <summary>
        /// Defaults to unit scale, so a new point's collider starts unscaled.
        /// </summary>
        public SVector2 scale = new SVector2(1, 1);			 //碰撞体缩放值
        public EBoxMaterial boxMaterial;   //箱子材料
        public ECollectionMaterial collectionMaterial;   //采集物材料
        public EBrokenMaterial brokenMaterial;       //可破坏物材料
        public EBombBarrelType bombBarrelType;     //炸药桶类型
        public ETrapType trapType;			 //陷阱类型
        public bool showRange;			//显示范围（攻击范围和拾取范围）
        public bool needCondition;		//  是否需要开启条件
        public bool needExplore;        //需要探索开启
        public EResourceOpenType resourceOpenType = EResourceOpenType.隐藏显示;
        public EVersion needVersion;	//需要某个版时开启（此资源的版时，小于此版时则关闭）
        public EResourceShowCondition showCondition;    //显示条件
        public int conditionValue;  //条件值
        public float triggerRange;  //触发范围（攻击范围和拾取范围）
        public int murmurId;        //悬浮提示id
        [System.NonSerialized]
        public string murmurText;        //悬浮提示
    }
    [System.Serializable]
    public class DropConfig
    {
        public int weight = 1;                           //掉落权重
        public List<ItemData> dropItems = new List<ItemData>();	//掉落物品
        public int emptyWeight;                          //不掉落的权重

        /// <summary>
        /// Leaves dropItems empty, with weight 1 and emptyWeight 0.
        /// </summary>
        public DropConfig()
        {
        }

        /// <summary>
        /// Builds a single-item drop of type 材料 with the given weights.
        /// </summary>
        public DropConfig(uint itemId, int num, int weight, int emptyWeight)
        {
            this.weight = weight;
            this.emptyWeight = emptyWeight;
            dropItems.Add(new ItemData(itemId, num, EItemType.材料));
        }
    }
    [System.Serializable]
    public class MapObstacle
    {
        public EGameMap mapId;
        public HashSet<SVector3Int> data = new HashSet<SVector3Int>();
        /// <summary>
        /// Builds a new Vector3Int set from the stored values on every call, so changes to the
        /// result do not alter data.
        /// </summary>
        public HashSet<Vector3Int> GetData()
        {
            HashSet<Vector3Int> result = new HashSet<Vector3Int>();
            foreach (var item in data)
            {
                result.Add(item.V3);
            }
            return result;
        }
    }
    [System.Serializable]
    public class MapCell
    {
        public EGameMap mapId;
        public HashSet<SVector3Int> data = new HashSet<SVector3Int>();
        public HashSet<Vector3Int> GetData()
        {
            HashSet<Vector3Int> result = new HashSet<Vector3Int>();
            foreach (var item in data)
            {
                result.Add(item.V3);
            }
            return result;
        }
    }
    [System.Serializable]
    public class MapGlobalConfig
    {
        public EGlobalMap globalType;
        public Dictionary<EMapResourceType, List<MapGlobalResource>> resource = new Dictionary<EMapResourceType, List<MapGlobalResource>>();
        /// <summary>
        /// Returns the stored list itself, or null for a type with no entry.
        /// </summary>
        public List<MapGlobalResource> GetResource(EMapResourceType resourceType)
        {
            if (resource.ContainsKey(resourceType))
            {
                return resource[resourceType];
            }
            return null;
        }
        /// <summary>
        /// Looks only in the 地图房间 list and returns the first entry for mapId, or null.
        /// </summary>
        public MapGlobalResource GetRoomResource(EGameMap mapId)
        {
            if (resource.ContainsKey(EMapResourceType.地图房间))
            {
                foreach (var res in resource[EMapResourceType.地图房间])
                {
                    if (res.mapId == mapId)
                    {
                        return res;
                    }
                }
            }
            return null;
        }
    }
    [System.Serializable]
    public class MapGlobalResource
    {
        public EMapResourceType resourceType;
        public EGameMap mapId;
        /// <summary>
        /// Both positions start at the origin.
        /// </summary>
        public SVector2 posMission = new SVector2(Vector2.zero);
        public SVector2 posCenter = new SVector2(Vector2.zero);
        public MapGlobalResource(EMapResourceType resourceType)
        {
            this.resourceType = resourceType;
        }
    }
}
