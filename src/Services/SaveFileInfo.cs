/*
 * Describes one save slot for the save list. The constructor stamps the local current time and
 * leaves name empty and missionId at zero, so the mission details can be filled in afterwards
 * through the ref-taking call.
 */
using System;

namespace LORVETRO
{
    /// <summary>
    /// 存档信息（存档列表中显示）：TrackMission.SetSaveInfoName 以 ref 填写任务信息
    /// </summary>
    [Serializable]
    public struct SaveFileInfo
    {
        /// <summary>
        /// 存档位（0 为自动存档）
        /// </summary>
        public uint id;
        /// <summary>
        /// 当前任务提示
        /// </summary>
        public string name;
        public DateTime time;
        public EGameMap mapId;
        public int missionId;
        public ESavetype savetype;

        public SaveFileInfo(uint id, ESavetype savetype, EGameMap mapId)
        {
            this.id = id;
            this.savetype = savetype;
            this.mapId = mapId;
            time = DateTime.Now;
            name = "";
            missionId = 0;
        }
    }
}
