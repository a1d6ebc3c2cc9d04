/*
 * Per-map summary holding NPC entries keyed by npc id and a set of obtainable item ids; AddItemId
 * ignores repeats because HashSet.Add skips an id already present, and each MapNpcInfo starts with
 * both mission flags false.
 */
using System;
using System.Collections.Generic;

namespace LORVETRO
{
    // 地图界面上一张地图的汇总：地图上的 NPC（按角色 id）和能获得的物品 id
    [Serializable]
    public class MapInfo
    {
        public Dictionary<int, MapNpcInfo> npcInfo = new Dictionary<int, MapNpcInfo>();
        public HashSet<uint> itemIdSet = new HashSet<uint>();

        public void AddItemId(uint itemId)
        {
            itemIdSet.Add(itemId);
        }
    }

    // 地图上的 NPC：是否带主线、支线任务
    [Serializable]
    public class MapNpcInfo
    {
        public int npcId;
        public bool missionMainLine;
        public bool missionBranch;

        public MapNpcInfo(int npcId)
        {
            this.npcId = npcId;
        }
    }
}
