/*
 * Minimap configuration: resources are grouped by EMapResourceType, each with a position, door
 * data, target map and flip flag. GetResource returns null, not an empty list, for a type that has
 * no entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    [Serializable]
    public class MapMiniConfig
    {
        public EMiniMap miniType;
        public Dictionary<EMapResourceType, List<MapMiniResource>> resource = new Dictionary<EMapResourceType, List<MapMiniResource>>();

        public MapMiniConfig(EMiniMap miniType)
        {
            this.miniType = miniType;
        }

        public List<MapMiniResource> GetResource(EMapResourceType resourceType)
        {
            if (resource.ContainsKey(resourceType))
            {
                return resource[resourceType];
            }
            return null;
        }

        /// <summary>
        /// Linear scan of the EMapResourceType.地图房间 list that returns the first resource whose
        /// mapId matches, or null.
        /// </summary>
        public MapMiniResource GetRoomResource(EGameMap mapId)
        {
            if (resource.ContainsKey(EMapResourceType.地图房间))
            {
                foreach (var item in resource[EMapResourceType.地图房间])
                {
                    if (item.mapId == mapId)
                    {
                        return item;
                    }
                }
            }
            return null;
        }
    }

    [Serializable]
    public class MapMiniResource
    {
        public string doorId = "新资源";
        public EMapResourceType resourceType;
        public SVector2 position = new SVector2(Vector2.zero);
        public int doorIndex;
        public EGameMap mapId;
        public bool flip;

        public bool isBossCopy;

        public MapMiniResource(EMapResourceType resourceType)
        {
            this.resourceType = resourceType;
        }
    }
}
