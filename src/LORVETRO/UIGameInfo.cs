/*
 * Runs three HUD areas: the tracked-mission panel, the centre notice banner and the stacked item
 * and text tips. Missions use three slots (main, branch and tagged), and each slot keeps its
 * current object, group config and mission, so a change slides a new panel in while the old one
 * slides out and is destroyed. The banner fades in, waits on leftInfoTime and fades out, and a new
 * message resets that wait. Tips are queued through loadingTipTextDatas: a batch waits until the
 * previous batch has finished, then adds one row every 0.3 real seconds, and each row fades and
 * destroys itself.
 */
using Stars;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace LORVETRO
{
    public class UIGameInfo : MonoBehaviour
    {
        SceneProxy sceneProxy;
        UIGame uiGame;

        public UILabel infoCenter;

        public UILabel infoTop;
        public UILabel infoLeftTop;

        public GameObject iconTop;

        public Transform missionParent;
        public GameObject missionGo;
        GameObject lastMissionMainGo;
        MissionGroupConfig lastMissionGroupMain;
        Mission lastMissionMain;
        GameObject lastMissionBranchGo;
        MissionGroupConfig lastMissionGroupBranch;
        Mission lastMissionBranch;
        GameObject lastMissionTagGo;
        MissionGroupConfig lastMissionTagBranch;
        Mission lastMissionTag;
        /// <summary>
        /// Read by MissionAppear, so panels created while missions are hidden are not activated.
        /// </summary>
        bool missionFlag = true;

        public GameObject ItemTipPrefab;
        public GameObject ItemTipParent;
        public UIGrid ItemTipGrid;
        /// <summary>
        /// A non-empty list means a batch is still being shown, and new batches wait for it to
        /// empty.
        /// </summary>
        List<string> loadingTipTextDatas = new List<string>();

        /// <summary>
        /// Seconds the centre banner stays fully visible. Each SetInfoCenter resets it to 2.
        /// </summary>
        float leftInfoTime = 0;

        public void Init(UIGame _uiGame)
        {
            this.uiGame = _uiGame;
            this.sceneProxy = Stars.Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
            // The cell height is scaled and rounded up, for example 45 times 1.3 gives 58.5 and
            // then 59.
            ItemTipGrid.cellHeight = Mathf.CeilToInt(ItemTipGrid.cellHeight * FTConfig.GetScaleRate());
        }

        public void InitDesktop()
        {
            var ia = ItemTipParent.GetComponent<UIAnchor>();
            Vector2 offset = ia.pixelOffset;
            // The tip anchor is raised by 120 pixels when FTConfig.isSteamDeck is set and by 140
            // otherwise.
            offset.y = FTConfig.isSteamDeck ? 120 : 140;
            ia.pixelOffset = offset;
        }

        public void InitHandheld()
        {
            var ia = ItemTipParent.GetComponent<UIAnchor>();
            Vector2 offset = ia.pixelOffset;
            offset.y = 120;
            ia.pixelOffset = offset;
        }

        public void InitMobile()
        {
            var ia = missionParent.GetComponent<UIAnchor>();
            Vector2 offset = ia.pixelOffset;
            offset.y = 150;
            ia.pixelOffset = offset;
        }

        public void DisplayMissionNoAnima(bool flag)
        {
            // Scaling instead of deactivating leaves each slot's active state and any running
            // coroutine alone.
            if (flag)
                missionParent.localScale = Vector3.one;
            else
                missionParent.localScale = Vector3.zero;
        }

        public void DisplayMissionWithAnima(bool flag)
        {
            missionFlag = flag;
            if (lastMissionMainGo != null)
            {
                if (flag)
                    StartCoroutine(MissionAppear(lastMissionMainGo, null));
                else
                    lastMissionMainGo.SetActive(false);
            }
            if (lastMissionBranchGo != null)
            {
                if (flag)
                    StartCoroutine(MissionAppear(lastMissionBranchGo, null));
                else
                    lastMissionBranchGo.SetActive(false);
            }
            if (lastMissionTagGo != null)
            {
                if (flag)
                    StartCoroutine(MissionAppear(lastMissionTagGo, null));
                else
                    lastMissionTagGo.SetActive(false);
            }
        }

        public void RefreshMission()
        {
            var trackMission = GameFacade.GetTrackMgr().trackMission;
            var groupMissionDic = trackMission.groupMissionDic;

            Mission concentrateMission = null;
            int groupIdTagged = sceneProxy.MissionInfo.groupIdTagged;
            // A tagged mission is used only when the tagged group id is positive and present in
            // the tracking dictionary. Otherwise the tag slot gets null and is cleared.
            if (groupIdTagged > 0 && trackMission.groupMissionDic.ContainsKey(groupIdTagged))
            {
                concentrateMission = trackMission.groupMissionDic[groupIdTagged];
            }

            // Main, branch and tag are refreshed in that order. The branch fallback skips the
            // tagged group, so one group is not shown in both the branch and tag slots.
            ShowMission(trackMission.nowMainMission, groupMissionDic, "主线", groupIdTagged);
            ShowMission(trackMission.nowBranchMission, groupMissionDic, "支线", groupIdTagged);
            ShowMission(concentrateMission, groupMissionDic, "标记", groupIdTagged);
        }

        void ShowMission(Mission mission, Dictionary<int, Mission> groupMissionDic, string goParentName, int groupTagged)
        {
            Mission minMission = mission;
            // A null mission, or one whose group has left the tracking dictionary, clears that
            // slot's panel. Only the branch slot then looks for a replacement.
            if (mission == null || !groupMissionDic.ContainsKey(mission.groupId))
            {
                minMission = null;
                if (goParentName == "标记")
                {
                    if (lastMissionTagGo)
                    {
                        Destroy(lastMissionTagGo);
                        lastMissionTagGo = null;
                    }
                }
                else if (goParentName == "主线")
                {
                    if (lastMissionMainGo)
                    {
                        Destroy(lastMissionMainGo);
                        lastMissionMainGo = null;
                    }
                }
                else if (goParentName == "支线")
                {
                    if (lastMissionBranchGo)
                    {
                        Destroy(lastMissionBranchGo);
                        lastMissionBranchGo = null;
                    }

                    var allGroupIds = sceneProxy.MissionInfo.showableGroup.ToArray();
                    if (allGroupIds.Length > 0)
                    {
                        // showableGroup is walked from its last entry back, and the first
                        // branch-type group that is not tagged and has a tracked mission is
                        // chosen. For example, with groups [3, 7, 9], 9 tagged and 7 a tracked
                        // branch, 7 is shown.
                        for (int i = allGroupIds.Length - 1; i >= 0; i--)
                        {
                            var id = allGroupIds[i];
                            if (id != groupTagged)
                            {
                                var groupConfig = sceneProxy.MissionData.GetGroup(id);
                                if (groupConfig != null && groupConfig.missionType == EMissionType.支线)
                                {
                                    if (groupMissionDic.ContainsKey(id))
                                    {
                                        minMission = groupMissionDic[id];
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (minMission != null)
            {
                // A slot already showing a panel with this mission's name returns early, without a
                // new panel and without a text update.
                if (goParentName == "主线" && lastMissionMainGo != null && lastMissionMainGo.name == minMission.name)
                    return;
                if (goParentName == "支线" && lastMissionBranchGo != null && lastMissionBranchGo.name == minMission.name)
                    return;
                if (goParentName == "标记" && lastMissionTagGo != null && lastMissionTagGo.name == minMission.name)
                    return;
                var missionGroup = sceneProxy.MissionData.GetGroup(minMission.groupId);
                if (missionGroup != null)
                {
                    // The new panel is parented under the child named after the slot, so
                    // missionParent must have children named 主线, 支线 and 标记.
                    var parentGo = FTHelper.FindChildNode(missionParent.gameObject, goParentName);
                    GameObject missoni = Instantiate(missionGo);
                    missoni.transform.SetParent(parentGo);
                    missoni.transform.localScale = Vector3.one;
                    missoni.name = minMission.name;

                    string showIconName = "";
                    // The group's type is checked before goParentName, so a main-type group is
                    // recorded in the main slot fields whichever slot it came in through.
                    if (missionGroup.missionType == EMissionType.主线)
                    {
                        showIconName = "主线任务";
                        StartCoroutine(MissionAppear(missoni, lastMissionMainGo));
                        lastMissionMainGo = missoni;
                        lastMissionGroupMain = missionGroup;
                        lastMissionMain = minMission;
                    }
                    else if (goParentName == "标记")
                    {
                        showIconName = "标记任务";
                        StartCoroutine(MissionAppear(missoni, lastMissionTagGo));
                        lastMissionTagGo = missoni;
                        lastMissionTagBranch = missionGroup;
                        lastMissionTag = minMission;
                    }
                    else
                    {
                        showIconName = "支线任务";
                        StartCoroutine(MissionAppear(missoni, lastMissionBranchGo));
                        lastMissionBranchGo = missoni;
                        lastMissionGroupBranch = missionGroup;
                        lastMissionBranch = minMission;
                    }
                    // The slot's icon under taskIcon is switched on, and the text is then filled
                    // from the group and mission.
                    FTHelper.FindChildNode(missoni, "taskIcon/" + showIconName).gameObject.SetActive(true);

                    UpdateMissionText(missoni, missionGroup, minMission);
                }
            }
        }

        public void UpdateAllMissionText()
        {
            // Each slot is refreshed only while its panel exists, reusing the group and mission
            // recorded when it was created.
            if (lastMissionMainGo)
                UpdateMissionText(lastMissionMainGo, lastMissionGroupMain, lastMissionMain);
            if (lastMissionBranchGo)
                UpdateMissionText(lastMissionBranchGo, lastMissionGroupBranch, lastMissionBranch);
            if (lastMissionTagGo)
                UpdateMissionText(lastMissionTagGo, lastMissionTagBranch, lastMissionTag);
        }

        void UpdateMissionText(GameObject missonGo, MissionGroupConfig missionGroup, Mission mission)
        {
            string ms_name = LocalizationService.GetMissionGroupName(missionGroup);
            UILabel label1 = FTHelper.FindChildNodeComponent<UILabel>(missonGo, "taskName");
            // The group name goes through LocalizationService and is set bold, while the mission
            // tip is passed through FTHelper.WrapLine.
            label1.text = FTHelper.BoldText(ms_name);

            string ms_output = LocalizationService.GetMissionTipSimple(mission);
            UILabel label2 = FTHelper.FindChildNodeComponent<UILabel>(missonGo, "taskText");
            label2.text = FTHelper.WrapLine(ms_output);
        }

        IEnumerator MissionAppear(GameObject currentGo, GameObject lastGo)
        {
            float timeCount = 0f;
            float overTime = 0.5f;
            if (missionFlag) currentGo.SetActive(true);
            while (timeCount <= overTime)
            {
                // val runs from 1 to 0 over 0.5 seconds. At timeCount 0.25, val is 0.5, so the new
                // panel is at x 225 while the old one is at x 225, half faded.
                var val = Mathf.Lerp(1, 0, timeCount / overTime);
                if (lastGo != null)
                {
                    lastGo.transform.localPosition = new Vector3((1 - val) * 450, 0, 0);
                    FTHelper.FindChildNodeComponent<UILabel>(lastGo, "taskName").alpha = val;
                    FTHelper.FindChildNodeComponent<UILabel>(lastGo, "taskText").alpha = val;
                    FTHelper.FindChildNodeComponent<UISprite>(lastGo, "Sprite").alpha = val;
                }
                if (currentGo != null)
                    currentGo.transform.localPosition = new Vector3(val * 450, 0, 0);
                // Each rendered frame adds Time.fixedDeltaTime, so the length is counted in
                // frames. With a step of 0.02 the loop runs about 26 times, whatever the frame
                // rate.
                timeCount += Time.fixedDeltaTime;
                yield return null;
            }
            // The old panel is destroyed only after the slide, and the new one is snapped to x 0
            // to remove any leftover offset.
            if (lastGo != null)
                Destroy(lastGo);
            if (currentGo != null)
                currentGo.transform.localPosition = Vector3.zero;
        }

        public void SetInfoCenter(TextInfo info)
        {
            infoCenter.text = FTHelper.BoldText(info.text);

            UITexture bg1 = FTHelper.FindChildNodeComponent<UITexture>(infoCenter.gameObject, "bg1");
            UITexture bg2 = FTHelper.FindChildNodeComponent<UITexture>(infoCenter.gameObject, "bg2");
            bg1.gameObject.SetActive(false);
            bg2.gameObject.SetActive(false);
            infoCenter.spacingX = 0;
            if (info.bgStyle == 1)
            {
                bg2.gameObject.SetActive(true);
            }
            else
            {
                // bg1 is sized to the label width plus 100, divided by its own scale. For example,
                // a 300-wide label at scale 2 gives a width of 200.
                bg1.width = Mathf.RoundToInt((infoCenter.width + 100) / bg1.transform.localScale.x);
                bg1.gameObject.SetActive(true);
            }

            leftInfoTime = 2;
            // A banner that is already active still has its coroutine, so only the hold time is
            // extended. A call during the fade-out does not restart the hold, because that loop
            // has already ended.
            if (!infoCenter.gameObject.activeSelf)
                StartCoroutine(DisplayCenterInfo(infoCenter));
            AudioSystem.Get().PlayClipByVolumePercent(202u, 1);
        }

        public void HideInfoCenter()
        {
            infoCenter.gameObject.SetActive(false);
        }

        IEnumerator DisplayCenterInfo(UILabel label)
        {
            label.gameObject.SetActive(true);
            Color color = label.color;
            float timeCount = 0, clipTime = 0.5f;
            while (timeCount < clipTime)
            {
                // The alpha rises from 0 to 1 over 0.5 seconds, again advanced by fixedDeltaTime
                // per frame.
                color.a = Mathf.Lerp(0, 1, timeCount / clipTime);
                label.color = color;
                yield return null;
                timeCount += Time.fixedDeltaTime;
            }

            // This hold loop re-reads leftInfoTime every frame, so SetInfoCenter calls made now
            // keep the banner up.
            while (leftInfoTime > 0)
            {
                yield return null;
                leftInfoTime -= Time.fixedDeltaTime;
            }

            timeCount = 0;
            while (timeCount < clipTime)
            {
                color.a = Mathf.Lerp(1, 0, timeCount / clipTime);
                label.color = color;
                yield return null;
                timeCount += Time.fixedDeltaTime;
            }
            // The label is switched off at the end, so the next SetInfoCenter starts a fresh
            // fade-in.
            label.gameObject.SetActive(false);
        }

        public void ShowTextTip(string textData)
        {
            List<string> textDatas = new List<string>();
            textDatas.Add(textData);
            ShowTextTips(textDatas);
        }

        public void ShowTextTips(List<string> textDatas)
        {
            StartCoroutine(IEShowTextTips(textDatas));
        }

        public void AddItemTips(List<ItemData> itemDatas)
        {
            var textDatas = GetItemTextList(itemDatas, true);
            ShowTextTips(textDatas);
        }

        public void RemoveItemTips(List<ItemData> itemDatas)
        {
            var textDatas = GetItemTextList(itemDatas, false);
            ShowTextTips(textDatas);
        }

        List<string> GetItemTextList(List<ItemData> itemDatas, bool addOrRemove)
        {
            List<string> textDatas = new List<string>();
            foreach (var itemData in itemDatas)
            {
                EUIText text = addOrRemove ? EUIText.获取道具 : EUIText.失去道具;
                // Each line reads as the localized gain or loss text, a colon, the item name, then
                // " x " and the count, for example ending in "x 3".
                textDatas.Add(LocalizationService.GetUIText(text) + ": " + itemData.GetItemName() + " x " + itemData.num.ToString());
            }
            return textDatas;
        }

        IEnumerator IEShowTextTips(List<string> datas)
        {
            // Waiting uses real time, so a paused timescale does not hold the queue. Batches
            // polled in the same gap may run in either order.
            while (loadingTipTextDatas.Count > 0)
                yield return new WaitForSecondsRealtime(0.1f);

            loadingTipTextDatas.AddRange(datas);
            int rowMax = ItemTipGrid.maxPerLine;
            // A copy is iterated because the list is only cleared after the loop.
            foreach (var textData in loadingTipTextDatas.ToArray())
            {
                // When the grid holds maxPerLine children, the first child is only deactivated.
                // Its own TipItemAlpha coroutine destroys it later.
                if (ItemTipGrid.transform.childCount >= rowMax)
                {
                    ItemTipGrid.GetChild(0).gameObject.SetActive(false);
                }
                GameObject itemCell = GameObject.Instantiate(ItemTipPrefab);
                itemCell.transform.SetParent(ItemTipGrid.transform);
                FTConfig.SetGoScale(itemCell.transform);
                itemCell.transform.localPosition = Vector3.zero;
                itemCell.SetActive(true);

                var uiLabel = FTHelper.FindChildNodeComponent<UILabel>(itemCell, "ItemLabel");
                uiLabel.text = textData;
                int bgWidth = 72;
                // The background grows only for labels wider than 328. For example, a 350-wide
                // label gives a background 422 wide, and narrower labels keep the prefab width.
                if (uiLabel.width > (400 - bgWidth))
                {
                    FTHelper.FindChildNodeComponent<UITexture>(itemCell, "ItemBg").width = uiLabel.width + bgWidth;
                }
                ItemTipGrid.Reposition();
                StartCoroutine(TipItemAlpha(itemCell));
                AudioSystem.Get().PlayClipByVolumePercent(306u, 1);
                // Rows appear 0.3 real seconds apart, and the shared list is cleared once the
                // whole batch has been placed.
                yield return new WaitForSecondsRealtime(0.3f);
            }
            loadingTipTextDatas.Clear();
        }

        IEnumerator TipItemAlpha(GameObject obj)
        {
            // A row stays fully visible for 2 real seconds, then its background and label fade
            // over 1.5 seconds before it is destroyed.
            yield return new WaitForSecondsRealtime(2f);
            UILabel uiLabel = FTHelper.FindChildNode(obj, "ItemLabel").GetComponent<UILabel>();
            UITexture uiSprite = FTHelper.FindChildNode(obj, "ItemBg").GetComponent<UITexture>();
            float timeCount = 0, timeMax = 1.5f;
            Color labelColor = uiLabel.color;
            while (timeCount < timeMax)
            {
                float lerpVal = timeCount / timeMax;
                uiSprite.alpha = Mathf.Lerp(1, 0, lerpVal);
                labelColor.a = Mathf.Lerp(1, 0, lerpVal);
                uiLabel.color = labelColor;
                yield return null;
                timeCount += Time.fixedDeltaTime;
            }
            Destroy(obj);
        }
    }
}
