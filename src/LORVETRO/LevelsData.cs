/*
 * Map layout data: a level lists its rooms. Each room sits at integer coordinates x, y and has an
 * explore counter and mark points, and each mark point carries any number of type tags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    #region 地图数据

    [Serializable]
    public class LevelsData
    {
        public int id;
        public int borderID;
        public int backgroundID;

        public List<RoomData> rooms;
    }

    [Serializable]
    public class RoomData
    {
        public int id;
        public int x;
        public int y;
        public int exploreTimes; //已探索次数
        public List<MapMarkPoint> points;

        public RoomData(int _id, int _x, int _y)
        {
            x = _x;
            y = _y;
            id = _id;
        }
    }

    [Serializable]
    public class MapMarkPoint
    {
        public List<EMapMarkPointType> tags = new List<EMapMarkPointType>();
    }

    #endregion
}
