/*
 * Shows a mission marker under this object when an NPC offering a showable dialog mission stands
 * on one of the configured maps. Init destroys existing children, then tries main-line dialogs and
 * only falls back to branch dialogs when no main-line icon was created, so each Init makes at most
 * one icon. Awake must run before Init because it caches the SceneProxy.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    // 地图任务标记
    public class MapMission : MonoBehaviour
    {
        [Header("选择任务所在地图")]
        public List<EGameMap> mapIds; // 对应的地图
        private SceneProxy sceneProxy;

        private void Awake()
        {
            sceneProxy = (Stars.Game.Get().RetrieveProxy("SceneProxy") as SceneProxy);
        }

        // 初始化任务图标
        public void Init()
        {
            FTHelper.DestroyChildren(transform);

            TrackMission trackMission = GameFacade.GetTrackMgr().trackMission;

            if (!LoadMissionIcon(trackMission.dialogInMainSet, EMissionType.主线))
            {
                LoadMissionIcon(trackMission.dialogInBranchSet, EMissionType.支线);
            }
        }

        /// 加载任务图标
        private bool LoadMissionIcon(HashSet<DialogTable> dialogSet, EMissionType missionType)
        {
            // The first dialog that passes all checks wins; HashSet enumeration order is not
            // defined, so with several candidates which one gets the icon is not fixed.
            foreach(DialogTable dialog in dialogSet)
            {
                if (dialog != null)
                {
                    // The mission character id must be positive and its character open; the dialog
                    // must be showable by trackFlow, and the NPC's current position must be known.
                    int charaId = (int)dialog.missionCharacter;
                    if (charaId > 0 && sceneProxy.OpenData.CheckCharacterOpen(charaId))
                    {
                        bool missionCanAccept = GameFacade.GetTrackMgr().trackFlow.CheckDialogMissionShowable(dialog.id);
                        if (missionCanAccept)
                        {
                            NpcPosition npcPosition = sceneProxy.GetCurrentNpcPos(charaId);
                            if (npcPosition != null)
                            {
                                if (mapIds.Contains(npcPosition.mapId))
                                {
                                    CreateMissionIcon(missionType, dialog.id.ToString());
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        private void CreateMissionIcon(EMissionType missionType, string goName)
        {
            // The icon object is named after the dialog id, placed 0.5 below this node, and scaled
            // for the minimap. Only the child named after the mission type is activated.
            GameObject obj = Stars.ResourceMgr.GetGameObject("Prefabs\\MapIco\\任务.prefab", transform, goName);
            obj.transform.localPosition = new Vector3(0, -0.5f, 0);
            FTConfig.ScaleMinimapIcon(obj, FTConfig.missionMiniIconScale);
            FTHelper.FindChildNode(obj, missionType.ToString()).gameObject.SetActive(true);
        }
    }
}
