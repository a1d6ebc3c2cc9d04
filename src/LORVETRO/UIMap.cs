/*
 * Provides the map window and a scene-view helper for checking its points. UIMap pauses game time
 * on Init, picks up its marker prefabs by child path, and chooses the tab limit and starting tab
 * from the caller's arguments or from open map levels and the current map. It unpauses only when
 * the active child lets Close through. MapDraw, once given a UIMap, caches a scale from the UI
 * root and the map's "scale" child. It then draws colored spheres for each resource list in
 * whichever configs are assigned.
 */
using System.Collections.Generic;
using Stars;
using UnityEngine;
using static LORVETRO.MapMgr;

namespace LORVETRO
{
    public class MapDraw : MonoBehaviour
    {
        /// <summary>
        /// Either config may be left null; OnDrawGizmos skips a null one.
        /// </summary>
        public MapGlobalConfig mapGlobalConfig;
        public MapMiniConfig mapMiniConfig;
        /// <summary>
        /// Set only by Init; until then OnDrawGizmos draws nothing.
        /// </summary>
        private UIMap uiMap;
        /// <summary>
        /// Origin that every scaled map point is offset from.
        /// </summary>
        public Vector3 mapPos = Vector3.zero;
        float scale = 1.0f;
        
        public void Init(UIMap uiMap)
        {
            this.uiMap = uiMap;
            // Gives scale a real value before the first gizmo pass, instead of the 1.0 default.
            SetScale(1.0f);
        }

        public void SetScale(float scalePlus)
        {
            float rootScale = SingletonMonoBehaviour<UIService>.Instance.UiRoot.transform.localScale.x;
            float mapScale = FTHelper.FindChildNode(uiMap.gameObject, "scale").transform.localScale.x;
            // The scale is the product of the three factors. For example, root 0.0025 × map 0.8 ×
            // 1 = 0.002, so a point at (500,-200) is drawn at mapPos + (1,-0.4). It is read only
            // when SetScale is called, so call it again after either transform's scale changes.
            scale = rootScale * mapScale * scalePlus;
        }

        void OnDrawGizmos()
        {
            if (uiMap == null)
                return;

            if (mapGlobalConfig != null)
            {
                // Each room in the global config gets two spheres: red at posCenter and yellow at
                // posMission.
                List<MapGlobalResource> roomList = mapGlobalConfig.GetResource(EMapResourceType.地图房间);
                if(roomList != null && roomList.Count > 0)
                {
                    foreach(MapGlobalResource r in roomList)
                    {
                        Gizmos.color = Color.red;
                        Vector3 posCenter = r.posCenter.V2 * scale;
                        // The radius stays 0.02 whatever the scale, so markers keep the same size
                        // as the map is scaled.
                        Gizmos.DrawSphere(mapPos + posCenter, 0.02f);
                        Gizmos.color = Color.yellow;
                        Vector3 posMission = r.posMission.V2 * scale;
                        Gizmos.DrawSphere(mapPos + posMission, 0.02f);
                    }
                }
            }

            if (mapMiniConfig != null)
            {
                List<MapMiniResource> roomList = mapMiniConfig.GetResource(EMapResourceType.地图房间);
                if (roomList != null && roomList.Count > 0)
                {
                    // The color is set once per list, since every point in the mini config's list
                    // shares it: red for 地图房间, green for 出入口, yellow for 宝箱, blue for 电梯 and
                    // magenta for 机关.
                    Gizmos.color = Color.red;
                    foreach (MapMiniResource r in roomList)
                    {
                        Vector3 posCenter = r.position.V2 * scale;
                        Gizmos.DrawSphere(mapPos + posCenter, 0.02f);
                    }
                }

                List<MapMiniResource> doorList = mapMiniConfig.GetResource(EMapResourceType.出入口);
                if (doorList != null && doorList.Count > 0)
                {
                    Gizmos.color = Color.green;
                    foreach (MapMiniResource r in doorList)
                    {
                        Vector3 posDoor = r.position.V2 * scale;
                        Gizmos.DrawSphere(mapPos + posDoor, 0.02f);
                    }
                }

                List<MapMiniResource> boxList = mapMiniConfig.GetResource(EMapResourceType.宝箱);
                if (boxList != null && boxList.Count > 0)
                {
                    Gizmos.color = Color.yellow;
                    foreach (MapMiniResource r in boxList)
                    {
                        Vector3 posBox = r.position.V2 * scale;
                        Gizmos.DrawSphere(mapPos + posBox, 0.02f);
                    }
                }

                List<MapMiniResource> liftList = mapMiniConfig.GetResource(EMapResourceType.电梯);
                if (liftList != null && liftList.Count > 0)
                {
                    Gizmos.color = Color.blue;
                    foreach (MapMiniResource r in liftList)
                    {
                        Vector3 posLift = r.position.V2 * scale;
                        Gizmos.DrawSphere(mapPos + posLift, 0.02f);
                    }
                }
                List<MapMiniResource> gearList = mapMiniConfig.GetResource(EMapResourceType.机关);
                if (gearList != null && gearList.Count > 0)
                {
                    Gizmos.color = Color.magenta;
                    foreach (MapMiniResource r in gearList)
                    {
                        Vector3 posGear = r.position.V2 * scale;
                        Gizmos.DrawSphere(mapPos + posGear, 0.02f);
                    }
                }
            }
            
        }
    }

    public class UIMap : UITabWithChild<UITabChild>
    {
        /// <summary>
        /// These are filled by Init from children under "prefab/".
        /// </summary>
        public GameObject roomPrefab { get; set; }
        public GameObject missionMainPrefab { get; set; }
        public GameObject missionBranchPrefab { get; set; }
        public GameObject doorOpenPrefab { get; set; }
        public GameObject doorLockPrefab { get; set; }
        public GameObject boxPrefab { get; set; }
        public GameObject liftPrefab { get; set; }
        public GameObject gearPrefab { get; set; }
        public GameObject bossPrefab { get; set; }
        public GameObject playerPrefab { get; set; }
        public GameObject heroPrefab { get; set; }
        public MapDraw mapDraw { get; set; }

        public UIGrid mapInfoGrid;
        public GameObject npcItemTemplate;
        public UITexture npcSprite;
        public GameObject resourceItemTemplate;
        public UITexture resourceSprite;
        public UILabel resourceNum;
        public GameObject pointer;

        public override void Init(params object[] data)
        {
            // Game time is paused while the map is open; Close resumes it only when the window
            // actually closes.
            SingletonMonoBehaviour<TimerService>.Instance.GamePause(true);
            frameName = EUIText.地图;
            frameIcon = "标题地图";
            forbiddenSettingBgPickOnColor = true;
            // The prefab lookups run before base.Init, so the prefabs are already set when base
            // initialisation runs.
            roomPrefab = FTHelper.FindChildNode(gameObject, "prefab/room").gameObject;
            missionMainPrefab = FTHelper.FindChildNode(gameObject, "prefab/missionMain").gameObject;
            missionBranchPrefab = FTHelper.FindChildNode(gameObject, "prefab/missionBranch").gameObject;
            doorOpenPrefab = FTHelper.FindChildNode(gameObject, "prefab/doorOpen").gameObject;
            doorLockPrefab = FTHelper.FindChildNode(gameObject, "prefab/doorLock").gameObject;
            boxPrefab = FTHelper.FindChildNode(gameObject, "prefab/box").gameObject;
            liftPrefab = FTHelper.FindChildNode(gameObject, "prefab/lift").gameObject;
            gearPrefab = FTHelper.FindChildNode(gameObject, "prefab/gear").gameObject;
            bossPrefab = FTHelper.FindChildNode(gameObject, "prefab/boss").gameObject;
            playerPrefab = FTHelper.FindChildNode(gameObject, "prefab/player").gameObject;
            heroPrefab = FTHelper.FindChildNode(gameObject, "prefab/hero").gameObject;
            base.Init(data);
            // Caller arguments take priority: data[0] is the tab limit and data[1] the starting
            // tab, both unboxed as int. For example, Init(1, 0) allows two tabs and opens the
            // first. The early return skips the map-based rule below.
            if (data != null && data.Length > 0)
            {
                maxTabIndex = (int)data[0];
                defaultTabIndex = (int)data[1];
                return;
            }

            //一楼&二楼，纯地图界面取消配方
            if (sceneProxy.OpenData.mapLevelOpenSet.Count > 0)
                maxTabIndex = 1;
            else
                maxTabIndex = 0;
            // The starting tab comes from the current map type minus one, so a type whose value is
            // 2 opens tab 1; the check below can override it.
            defaultTabIndex = (int)MapMgr.currentMapType - 1;
            //一楼&二楼&拷贝，默认索引切换至主界面
            if (MapMgr.nowMapId == EGameMap.工坊二楼 || FTHelper.IsPlotCopy(MapMgr.nowMapId))
                defaultTabIndex = 0;
        }

        protected override void InitHandheld()
        {
            base.InitHandheld();

            //手持模式下整体缩小
            float mapChildScale = 0.975f;
            // Both right panels get the same scale and anchor offset, so rightTransArr needs at
            // least two entries.
            rightTransArr[0].localScale = Vector3.one * mapChildScale;
            rightTransArr[1].localScale = Vector3.one * mapChildScale;
            // The anchor offsets are assigned rather than added, unlike the += position shifts
            // below, which build on whatever the layout already holds.
            rightTransArr[0].GetComponent<UIAnchor>().pixelOffset = new Vector3(-202.0f, -50.0f);
            rightTransArr[1].GetComponent<UIAnchor>().pixelOffset = new Vector3(-202.0f, -50.0f);

            //遮罩为纯黑色
            maskAlpha = 1.0f;
            //取消地图右侧边框
            FTHelper.FindChildNodeComponent<UITexture>(mapInfoGrid.transform.parent.gameObject, "bg").enabled = false;

            //全局调整NPC名字与决战地点文本
            mapInfoGrid.transform.parent.localPosition += new Vector3(-22.0f,-17.0f);

            //全局调整右侧悬浮提示框，缩小
            Transform tipTrans = FTHelper.FindChildNode(gameObject, "提示背景");
            tipTrans.localScale = Vector3.one * mapChildScale;
            tipTrans.localPosition += new Vector3(-24.0f, -9.0f);

            //列表宽度统一调整
            FTHelper.FindChildNodeComponent<UILabel>(npcItemTemplate, "npc").width = 310;
            // Both item templates get the same label width, so NPC and resource rows line up.
            FTHelper.FindChildNodeComponent<UILabel>(resourceItemTemplate, "name").width = 310;
        }

        protected override void InitDesktop()
        {
            base.InitDesktop();

            //Steam Deck全局调整
            if (FTConfig.isSteamDeck)
            {
                // Only when FTConfig.isSteamDeck is set, the right panels, the tip box and the
                // info grid's parent are shifted down relative to their desktop positions.
                rightTransArr[0].localPosition += new Vector3(0.0f, -10.0f);
                rightTransArr[1].localPosition += new Vector3(0.0f, -10.0f);
                FTHelper.FindChildNode(gameObject, "提示背景").localPosition += new Vector3(0.0f, -10.0f);
                mapInfoGrid.transform.parent.localPosition += new Vector3(0.0f, -7.0f);
            }
        }


        public override void Close(GameObject go = null)
        {
            // The active child decides whether to close; if HandlerClose returns false, the map
            // stays open and game time stays paused.
            if (uiChilds[nowPanelIndex].HandlerClose())
            {
                base.Close(go);
                SingletonMonoBehaviour<TimerService>.Instance.GamePause(false);
            }
        }
    }
}
