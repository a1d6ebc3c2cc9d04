/*
 * Holds the data for scene steps whose methods act on the map manager: switching, destroying or
 * animating the current map and refreshing event obstacles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    [Serializable]
    public class SceneOperation : DefaultOperation
    {
        public EGameMap map;

        public bool isRestoredMap;

        public bool isLittleTheater;

        public EMapOperation eMapOperation;

        public EMapMotion motion;

        public EOnOff onOff;

        public float ChangeTime;

        public bool weatherAnimation;

        public EMapRange mapRange;

        public float cameraSizeOffset;

        /// <summary>
        /// Not serialized, so this and mapNameDic are left out of saved operation data.
        /// </summary>
        [NonSerialized]
        public EMapRange selectedMapRange;

        [NonSerialized]
        public Dictionary<int, string> mapNameDic = new Dictionary<int, string>();

        public SceneOperation()
        { }

        public SceneOperation(BaseEvent d) : base(d)
        { }

        public void ChangeMap()
        {
            MapMgr mapMgr = GameFacade.GetMapMgr();
            // The current map is torn down and the system save exported before the new map loads.
            // cameraSizeOffset and isLittleTheater are written to the FTConfig globals just before
            // ChangeMap, so they are already set when it runs.
            mapMgr.DestroyMap(map);
            //为了确保数据存储，提前把能存储的提存一下
            SaveService.Instance.ExportSystemSave(true);
            FTConfig.cameraSizeOffset = cameraSizeOffset;
            FTConfig.isLittleTheater = isLittleTheater;
            mapMgr.ChangeMap(map, null, false, isRestoredMap);
        }

        public void DestroyMap()
        {
            // Passes EGameMap.None as the map argument.
            GameFacade.GetMapMgr().DestroyMap(EGameMap.None);
        }

        /// <summary>
        /// 播放地图动画
        /// </summary>
        public void AnimateMap()
        {
            GameFacade.GetMapMgr().mapComponent.PlayAnimation(motion);
        }

        public void ChangeWeather()
        {
        }

        public void RefreshObstacle()
        {
            GameFacade.GetMapMgr().RefreshEventObstacle();
        }

        /// <summary>
        /// 条件触发更改服装
        /// </summary>
        public void ChangeRoleSkin()
        {
            GameFacade.GetMapMgr().GetAllRole();
        }
    }
}
