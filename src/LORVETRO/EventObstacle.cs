/*
 * On Init, decides whether a mission-linked scene object is shown. It uses the mission tracker's
 * current task and the scene proxy's finished-mission state, with special rules chosen by
 * GameObject name. When the object is shown, it may also play a movie and place a minimap mission
 * icon whose visible variant comes from the mission group's type. Init must run before any other
 * use, because it fetches the SceneProxy that CheckActive reads.
 */
using System.Collections.Generic;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class EventObstacle : MonoBehaviour
    {
        /// <summary>
        /// 事件激活的任务
        /// </summary>
        [Header("任务标记")]
        public List<int> missionIds;
        /// <summary>
        /// 在地图视图中显示任务图标
        /// </summary>
        public bool createMissionIcon;
        /// <summary>
        /// 任务图标放置位置
        /// </summary>
        [Header("任务图标位置")]
        public Vector2 iconPos = Vector2.zero;

        SceneProxy sceneProxy;

        public void Init() 
        {
            sceneProxy = Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
            bool isActive = CheckActive();
            gameObject.SetActive(isActive);
            if (isActive)
            {
                // Mission id 10010 also plays this movie whenever the object ends up active.
                if (missionIds.Contains(10010))
                {
                    GameFacade.GetEventMgr().PlayMovie("序章-演出/序章-离开鬣狗工会");
                }
                if (createMissionIcon)
                {
                    // The Vector2 converts with z = 0, and z is then set to the map layer depth.
                    Vector3 pos = iconPos;
                    pos.z = FTConfig.mapZ;
                    GameObject mi = ResourceMgr.GetGameObject("Prefabs\\MapIco\\任务.prefab", transform);
                    mi.transform.localPosition = pos;
                    FTConfig.ScaleMinimapIcon(mi, FTConfig.missionMiniIconScale);
                    // The group id is the floor of the first mission id divided by the group
                    // range. For example, if the range were 1000, mission 10010 would fall in
                    // group 10.
                    int groupId = Mathf.FloorToInt(missionIds[0] * 1.0f / FTConfig.missionGroupIdRang);
                    MissionGroupConfig mg = sceneProxy.MissionData.GetGroup(groupId);
                    // Enables the icon child whose name equals the group's mission type name.
                    FTHelper.FindChildNode(mi, mg.missionType.ToString()).gameObject.SetActive(true);
                }
            }
        }

        private bool CheckActive()
        {
            // Special cases are picked by object name. Every case reads missionIds[0], and the two
            // blood-trail cases and the wake-up case also read missionIds[1], so those lists need
            // that many entries.
            TrackMission trackMission = GameFacade.GetTrackMgr().trackMission;
            //第一场战斗完成后创建凯夏
            if(gameObject.name == "凯夏初见")
            {
                // Shown only while the meeting flag is unset and the first mission is the current
                // task. Showing it also plays a movie from inside the check.
                if(!sceneProxy.OpenData.meetkaiXia && trackMission.CheckNowTask(missionIds[0]))
                {
                    GameFacade.GetEventMgr().PlayMovie("序章-演出/序章-战斗1完成后创建凯夏");
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (gameObject.name == "第三章阻挡石碓")
            {
                // Stays visible until the first mission is finished.
                if (sceneProxy.CheckMissionFinished(missionIds[0]))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else if (gameObject.name == "血迹" || gameObject.name == "城镇广场血迹")
            {
                // Visible only in the window after mission 0 is finished and before mission 1 is
                // finished.
                if (sceneProxy.CheckMissionFinished(missionIds[0]) && !sceneProxy.CheckMissionFinished(missionIds[1]))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (gameObject.name == "生活区醒来找到托莉")
            {
                if (sceneProxy.CheckMissionFinished(missionIds[0]) && !sceneProxy.CheckMissionFinished(missionIds[1]))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Default rule: the object is visible if any listed mission is the tracker's
                // current task. An empty list gives false.
                foreach (int missionId in missionIds)
                {
                    if (trackMission.CheckNowTask(missionId))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
