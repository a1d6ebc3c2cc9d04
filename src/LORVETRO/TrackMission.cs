/*
 * Tracks the player's active missions, restores them from saved mission info, and completes them
 * when game events match their finish conditions. An event enters through CheckAllMissionTrigger
 * with a condition type and a payload. CheckMissionTrigger tests each active mission's finish
 * entries through CheckMissionCondition, and a hit runs HandleMissionFinished, which removes the
 * mission, applies consumes, rewards and resets, then adds the next missions or finishes the
 * group. The missions list, doneGroup, closeGroup, groupMissionDic and the two dialog sets are
 * shared state that AddMission, RemoveMission and FinishMissionGroup keep in step, while progress
 * is also written to sceneProxy.MissionInfo. LoadMission or UpdateMission seeds the state, and
 * each ends with a trigger check using EMissionCondition.None.
 */
namespace LORVETRO {
    using System;
    using System.Collections.Generic;
    using Stars;
    using UnityEngine;

    public class TrackMission {
        /// <summary>
        /// Resolved once in the constructor and used throughout for mission data, saved mission
        /// info, player data and open-state data.
        /// </summary>
        private SceneProxy sceneProxy;
        private TrackMgr trackMgr;
        /// <summary>
        /// Filled from the saved main id in UpdateMission, and replaced by ShowNewMission whenever
        /// a 主线 mission with tip text is added; SetSaveInfoName prefers it over the branch mission.
        /// </summary>
        public Mission nowMainMission;
        public Mission nowBranchMission;
        /// <summary>
        /// Active missions in the order they were added. Every lookup is a linear scan by id, and
        /// trigger passes iterate a copy because finishing a mission can add to or remove from this
        /// list.
        /// </summary>
        public List<Mission> missions = new();
        /// <summary>
        /// Groups finished through FinishMissionGroup with isDone true; closeGroup holds those
        /// finished with isDone false. Only 主线 and 支线 groups are added there, while UpdateMission
        /// restores any saved id that still resolves.
        /// </summary>
        public List<MissionGroupConfig> doneGroup = new();
        public List<MissionGroupConfig> closeGroup = new();
        ///groupId/mission
        public Dictionary<int, Mission> groupMissionDic = new();
        /// <summary>
        /// DialogTable entries for NPC对话 conditions of dialog type 对话 in active 主线 missions (the
        /// branch set does the same for 支线); UpdateDialogOptionSet maintains both.
        /// </summary>
        public HashSet<DialogTable> dialogInMainSet = new();
        public HashSet<DialogTable> dialogInBranchSet = new();

        public TrackMission(TrackMgr trackMgr) {
            this.trackMgr = trackMgr;
            // The "as" cast leaves sceneProxy null if the registered proxy is not a SceneProxy,
            // and every later member access depends on it.
            sceneProxy = Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
        }

        /// <summary>
        /// Writes the current mission id and its short localized tip into the save slot, preferring
        /// the main mission over the branch one; if both are null the slot's fields are left
        /// untouched.
        /// </summary>
        public void SetSaveInfoName(ref SaveFileInfo saveInfo) {
            if (nowMainMission != null) {
                saveInfo.missionId = nowMainMission.id;
                saveInfo.name = LocalizationService.GetMissionTipSimple(nowMainMission);
            } else if (nowBranchMission != null) {
                saveInfo.missionId = nowBranchMission.id;
                saveInfo.name = LocalizationService.GetMissionTipSimple(nowBranchMission);
            }
        }

        /// <summary>
        /// Builds a new list, done groups first and then closed groups, so callers can change it
        /// without touching either field.
        /// </summary>
        public List<MissionGroupConfig> GetFinishGroupList() {
            var finishedGroup = new List<MissionGroupConfig>();
            finishedGroup.AddRange(doneGroup);
            finishedGroup.AddRange(closeGroup);
            return finishedGroup;
        }

        //---------------------------------读取数据--------------------------------//
        public void LoadMission(MissionData data) {
            // Walks every group in the supplied data and adds its missions with updateGroup true.
            // Missions are added without a ContainMission check, so the lists are expected to be
            // empty beforehand.
            foreach (var item in data.mission) {
                var missionGroup = data.GetGroup(item.Key);
                var missionList = item.Value.missionList;
                for (var i = 0; i < missionList.Count; i++) {
                    var mission = missionList[i];
                    AddMission(mission, missionGroup.missionType, true);
                    // 主线 and 支线 groups contribute only the mission at index 0, because the loop
                    // breaks right after adding it; other group types keep going.
                    if (missionGroup.missionType == EMissionType.主线 || missionGroup.missionType == EMissionType.支线) {
                        break; //主线、支线没有下一个任务
                    }
                    if (missionGroup.missionType == EMissionType.互动) {
                        if (mission.children > 0) {
                            // Example: the mission at index 0 has children 2, so i becomes 2 and
                            // the loop increment moves it to 3, skipping indexes 1 and 2.
                            i = i + mission.children; //互动不同时激活两个相同互动任务，过滤接下来的互动任务
                        }
                    }
                }
            }

            // With None, no switch case in CheckMissionCondition matches, so only finish entries
            // whose conditionList is empty can complete here.
            CheckAllMissionTrigger(EMissionCondition.None);
        }

        /// <summary>
        /// Rebuilds runtime state from the saved MissionInfo and the current MissionData. It
        /// appends to the existing collections without clearing them first.
        /// </summary>
        public void UpdateMission() {
            var missionInfo = sceneProxy.MissionInfo;
            var missionData = sceneProxy.MissionData;
            //读取当前任务
            foreach (var item in missionInfo.nowMissionDic) {
                var groupId = item.Key;
                foreach (var missionId in item.Value) {
                    var mission = missionData.GetMission(groupId, missionId);
                    if (mission != null) {
                        // A mission whose id equals the saved main id becomes the main mission;
                        // only otherwise is it compared with the saved branch id.
                        if (mission.id == missionInfo.nowMainMissonId) {
                            nowMainMission = mission;
                        } else if (mission.id == missionInfo.nowBranchMissonId) {
                            nowBranchMission = mission;
                        }
                        //删除事件
                        var missionGroup = missionData.GetGroup(mission.groupId);
                        // Saved missions whose group no longer exists are logged and dropped;
                        // saved ids that no longer resolve to a mission are logged at the else
                        // branch.
                        if (missionGroup == null) {
                            Debug.Log("删除任务：" + mission.groupId + "/" + mission.name);
                        } else {
                            // Restored missions go straight into the list rather than through
                            // AddMission, so no log entry is added and the dialog sets are not
                            // touched here; those sets are rebuilt from saved ids further down.
                            missions.Add(mission);
                        }
                    } else {
                        Debug.Log("删除任务：" + missionId);
                    }
                }
            }
            //读取新任务
            foreach (var item in missionData.mission) {
                var missionGroup = missionData.GetGroup(item.Key);
                var missionList = item.Value.missionList;
                for (int i = 0; i < missionList.Count; i++) {
                    var mission = missionList[i];
                    //避免已经存在的任务
                    if (!ContainMission(mission) && !sceneProxy.CheckMissionFinished(mission.id)) {
                        string chapter = FTConfig.GetMissionChapterName(missionGroup.id);
                        Debug.Log("新增任务：" + chapter + missionGroup.missionType + "/" + missionGroup.name + "/" + mission.name);
                        AddMission(mission, missionGroup.missionType, false);
                    }
                    if (missionGroup.missionType == EMissionType.主线 || missionGroup.missionType == EMissionType.支线) {
                        break; //主线、支线没有下一个任务
                    }
                    // The same skip as in LoadMission, applied whether or not this mission was
                    // just added.
                    if (missionGroup.missionType == EMissionType.互动 && mission.children > 0) {
                        i = i + mission.children; //互动不同时激活两个相同互动任务，过滤接下来的互动任务
                    }
                }
            }

            //如果没有当前任务，读取默认任务
            if (nowMainMission == null) {
                // Fallback lookup by id alone when no restored active mission matched the saved
                // id; the result does not have to be in the missions list.
                nowMainMission = missionData.GetMission(missionInfo.nowMainMissonId);
            }
            if (nowBranchMission == null) {
                nowBranchMission = missionData.GetMission(missionInfo.nowBranchMissonId);
            }
            //读取已完成的任务
            foreach (int groupId in missionInfo.doneGroup) {
                // Saved group ids that no longer resolve are skipped silently.
                var missionGroup = sceneProxy.MissionData.GetGroup(groupId);
                if (missionGroup != null) {
                    doneGroup.Add(missionGroup);
                }
            }
            //读取关闭的任务
            if (sceneProxy.MissionInfo.closeGroup != null) {
                // closeGroup in the saved info is null-checked before iterating; doneGroup above
                // is iterated directly.
                foreach (int groupId in missionInfo.closeGroup) {
                    var missionGroup = sceneProxy.MissionData.GetGroup(groupId);
                    if (missionGroup != null) {
                        closeGroup.Add(missionGroup);
                    }
                }
            }
            foreach (var item in missionInfo.groupMissionIdDic) {
                // Restores each group's latest mission from the saved group-to-mission id pairs,
                // dropping pairs that no longer resolve.
                var mission = sceneProxy.MissionData.GetMission(item.Key, item.Value);
                if (mission != null) {
                    groupMissionDic.Add(item.Key, mission);
                }
            }

            foreach (var chapterDialog in missionInfo.dialogInMainSet) {
                // Both dialog sets are rebuilt from saved dialog ids through TableService,
                // skipping ids with no table.
                var dialog = TableService.GetDialogTable(chapterDialog);
                if (dialog != null) {
                    dialogInMainSet.Add(dialog);
                }
            }
            foreach (var chapterDialog in missionInfo.dialogInBranchSet) {
                var dialog = TableService.GetDialogTable(chapterDialog);
                if (dialog != null) {
                    dialogInBranchSet.Add(dialog);
                }
            }

            // After restoring, runs the None check so entries with no conditions complete, then
            // tells the UI to refresh its mission view.
            CheckAllMissionTrigger(EMissionCondition.None);
            Game.Get().SendNotification("CV_MISSION_REFRESH");
        }

        //---------------------------------任务逻辑-------------------------------//
        public bool ContainMission(Mission mission) {
            // Compares by id rather than by reference, so a different Mission instance with the
            // same id counts as present.
            foreach (var m in missions) {
                if (m.id == mission.id) return true;
            }
            return false;
        }

        public bool ContainMission(int missionId) {
            foreach (var m in missions) {
                if (m.id == missionId) return true;
            }
            return false;
        }

        public bool ContainMissionGroup(int missionGroupId) {
            // True if any active mission belongs to the group.
            foreach (var m in missions) {
                if (m.groupId == missionGroupId) return true;
            }
            return false;
        }

        public void AddMission(Mission mission, EMissionType missionType, bool updateGroup = true) {
            // No duplicate check happens here; AddNewMission and UpdateMission call ContainMission
            // first. With updateGroup true the mission is recorded as its group's latest mission
            // in groupMissionDic.
            missions.Add(mission);
            if (updateGroup) {
                groupMissionDic[mission.groupId] = mission;
            }
            bool tipSimpleEmpty = string.IsNullOrEmpty(mission.tipSimple);
            // Only 主线 and 支线 missions that have a simple or detailed tip get a log entry in
            // MissionInfo.
            if (missionType == EMissionType.主线 || missionType == EMissionType.支线) {
                if (!tipSimpleEmpty || !string.IsNullOrEmpty(mission.tipDetail)) {
                    sceneProxy.MissionInfo.AddLog(mission.groupId, mission.id);
                }
            }
            // Registers any dialog this mission waits on, so dialog lookups can tell which dialogs
            // advance tracked missions.
            UpdateDialogOptionSet(mission, missionType, true);
        }

        public void RemoveMission(Mission mission, EMissionType missionType, bool setFinished) {
            // Removing a mission does not touch groupMissionDic, which keeps pointing at the
            // group's latest mission.
            if (missions.Contains(mission)) {
                missions.Remove(mission);
            }
            // Only HandleMissionFinished passes true, for the mission that actually completed;
            // FinishMissionGroup and the givs removal pass false, so those missions are not marked
            // finished.
            if (setFinished) {
                sceneProxy.MissionInfo.finishedMission.Add(mission.id);
            }
            UpdateDialogOptionSet(mission, missionType, false);
        }

        /// <summary>
        /// Same linear id scan as ContainMission(int).
        /// </summary>
        public bool CheckNowTask(int id) {
            foreach (var mission in missions) {
                if (mission.id == id) return true;
            }
            return false;
        }

        public bool CheckMissionGroupClosed(int groupId) {
            // Both group checks scan their list by id, so duplicate entries do no harm to the
            // answer.
            foreach (var missionGroup in closeGroup) {
                if (missionGroup.id == groupId) return true;
            }
            return false;
        }

        public bool CheckMissionGroupDone(int groupId) {
            foreach (var missionGroup in doneGroup) {
                if (missionGroup.id == groupId) return true;
            }
            return false;
        }

        public void CheckAllMissionTrigger(EMissionCondition conditionType, params object[] data) {
            // Snapshot because a finished mission is removed and its next missions are added
            // during the loop; missions added during this pass are not checked here, and
            // AddNewMission runs its own 拥有物品 check for them.
            var copyMissions = missions.ToArray();
            foreach (var mission in copyMissions) {
                CheckMissionTrigger(mission, conditionType, data);
            }
        }

        /// <summary>
        /// Finish entries are tried in order, and the first one that completes wins and returns, so
        /// a mission finishes at most once per call. An entry with an empty conditionList completes
        /// at once whatever the event is.
        /// </summary>
        private void CheckMissionTrigger(Mission mission, EMissionCondition conditionType, params object[] data) {
            for (int i = 0; i < mission.finishList.Count; i++) {
                var mFinish = mission.finishList[i];
                if (mFinish.conditionList.Count == 0) {
                    HandleMissionFinished(mission, mFinish, i);
                    return;
                } else {
                    var isFinish = false;
                    MissionCondition finishTrigger = null;
                    // Any-of matching: the first condition of the incoming type whose check passes
                    // becomes the trigger; for entries that are not 串行 that alone completes the
                    // entry.
                    foreach (var condition in mFinish.conditionList) {
                        if (condition.type == conditionType) {
                            isFinish = CheckMissionCondition(condition, data);
                            if (isFinish) {
                                finishTrigger = condition;
                                break;
                            }
                        }
                    }
                    // For 串行 entries every other condition must also hold right now. Example: a
                    // 击杀某个怪物 trigger plus a 拥有物品 condition passes only if the bag currently holds
                    // itemCount of itemId.
                    if (isFinish && mFinish.conditionType == EMissionConditionType.串行) {
                        foreach (var condition in mFinish.conditionList) {
                            if (condition != finishTrigger) {
                                var hasData = false;
                                object[] hasDatas = null;
                                switch (condition.type) {
                                    case EMissionCondition.NPC对话:
                                        // Other NPC对话 conditions count only if they are not
                                        // option-type and their dialog has already appeared; they
                                        // are not re-checked through CheckMissionCondition because
                                        // hasData stays false.
                                        if (condition.dialogType == EDialogType.对话选项 || !sceneProxy.CheckDialogAppeared(condition.dialogOrOptionId)) {
                                            isFinish = false;
                                        }
                                        break;
                                    case EMissionCondition.拥有物品:
                                        hasData = true;
                                        // Builds the payload CheckMissionCondition expects: the
                                        // item id for 拥有物品, and the condition's own value as the
                                        // gold threshold for 持有金钱.
                                        hasDatas = new object[] { condition.itemId };
                                        break;
                                    case EMissionCondition.持有金钱:
                                        hasData = true;
                                        hasDatas = new object[] { condition.value };
                                        break;
                                    case EMissionCondition.当前地图:
                                    case EMissionCondition.当前时间:
                                    case EMissionCondition.引导开启:
                                    case EMissionCondition.版本条件:
                                        // These four read live state (map, time period, guide,
                                        // version), so they can be re-checked with no payload.
                                        hasData = true;
                                        break;
                                    default:
                                        // Event-only types such as kills, map entry or level-ups
                                        // cannot be re-verified later, so any such second
                                        // condition blocks this 串行 entry from completing on this
                                        // event.
                                        isFinish = false;
                                        break;
                                }
                                // hasDatas stays null for the four state checks, whose cases never
                                // read data.
                                if (isFinish && hasData && !CheckMissionCondition(condition, hasDatas)) {
                                    isFinish = false;
                                }
                                if (!isFinish) {
                                    break;
                                }
                            }
                        }
                    }
                    if (isFinish) {
                        HandleMissionFinished(mission, mFinish, i);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Interprets the payload by condition type and returns false for any type without a case,
        /// including None. Unboxing casts need the exact boxed type: an item id boxed as int
        /// instead of uint would throw InvalidCastException.
        /// </summary>
        private bool CheckMissionCondition(MissionCondition missionCondition, params object[] data) {
            var isFinish = false;
            switch (missionCondition.type) {
                case EMissionCondition.NPC对话: {
                    // Payload is [EDialogType, uint dialog or option id]; the check reads two
                    // elements.
                    if (data != null && data.Length > 0) {
                        var type = (EDialogType)data[0];
                        var id = (uint)data[1];
                        if (missionCondition.CheckDialogHit(type, id)) {
                            isFinish = true;
                        }
                    }
                    break;
                }
                case EMissionCondition.拥有物品: {
                    // With a payload, only an event for the same item id leads to the bag count
                    // check. With no payload (null or an empty params array, as AddNewMission
                    // sends) the bag is checked directly.
                    if (data != null && data.Length > 0) {
                        if ((uint)data[0] == missionCondition.itemId) {
                            if (GameFacade.GetBagMgr().HasItem(missionCondition.itemId, missionCondition.itemCount)) {
                                isFinish = true;
                            }
                        }
                    } else {
                        if (GameFacade.GetBagMgr().HasItem(missionCondition.itemId, missionCondition.itemCount)) {
                            isFinish = true;
                        }
                    }
                    break;
                }
                case EMissionCondition.击杀全部怪物: {
                    // The event arriving is itself the signal, so no payload is examined.
                    isFinish = true;
                    break;
                }
                case EMissionCondition.击杀某个怪物: {
                    if (data != null && data.Length > 0) {
                        var id = (int)data[0];
                        if ((int)missionCondition.enemyId == id) {
                            isFinish = true;
                        }
                    }
                    break;
                }
                case EMissionCondition.碰撞物件离开: {
                    if (data != null && data.Length > 0) {
                        var id = (int)data[0];
                        // Matches when the payload equals the condition's character id.
                        var c = missionCondition.character;
                        if (c.characterId == id) {
                            isFinish = true;
                        }
                    }
                    break;
                }
                case EMissionCondition.进入地图:
                // Entering and leaving a map both compare the payload map with the condition's
                // map.
                case EMissionCondition.离开地图: {
                    if (data != null && data.Length > 0) {
                        var mapId = (EGameMap)data[0];
                        if (missionCondition.mapId == mapId) {
                            isFinish = true;
                        }
                    }
                    break;
                }
                case EMissionCondition.当前地图: {
                    if (missionCondition.mapId == MapMgr.nowMapId) {
                        isFinish = true;
                    }
                    break;
                }
                case EMissionCondition.当前时间: {
                    if (missionCondition.timePeriod == sceneProxy.CurrentTimePeriod) {
                        isFinish = true;
                    }
                    break;
                }
                case EMissionCondition.时间切换: {
                    if (data != null && data.Length > 0) {
                        var timePeriod = (ETimePeriod)data[0];
                        // A condition time period of None accepts any switch; otherwise the new
                        // period must match exactly.
                        if (missionCondition.timePeriod == ETimePeriod.None || timePeriod == missionCondition.timePeriod) {
                            isFinish = true;
                        }
                    }
                    break;
                }
                case EMissionCondition.等级升级: {
                    if (data != null && data.Length > 0) {
                        var level = (int)data[0];
                        // Example: value 10 and a reported level of 12 satisfy it; level 9 does
                        // not.
                        if (level >= missionCondition.value) {
                            isFinish = true;
                        }
                    }
                    break;
                }
                case EMissionCondition.强化武器: {
                    if (data != null && data.Length > 0) {
                        // Completes when the reported bool equals flag, so a condition with flag
                        // false fires on a false report.
                        var canStrengthen = (bool)data[0] == missionCondition.flag;
                        if (canStrengthen) {
                            isFinish = true;
                        }
                    }
                    break;
                }
                case EMissionCondition.持有金钱: {
                    if (data != null && data.Length > 0) {
                        var goldConsume = (int)data[0];
                        // The payload is the threshold; example: threshold 500 with 620 gold
                        // passes.
                        if (sceneProxy.PlayerData.goldCoin >= goldConsume) {
                            isFinish = true;
                        }
                    }
                    break;
                }
                case EMissionCondition.引导开启: {
                    if (sceneProxy.OpenData.CheckGuideOpened((int)missionCondition.guide)) {
                        isFinish = true;
                    }
                    break;
                }
                case EMissionCondition.版本条件: {
                    if (missionCondition.gameVersion == FTConfig.setupConfig.gameVersion) {
                        isFinish = true;
                    }
                    break;
                }
            }
            return isFinish;
        }

        /// <summary>
        /// The mission is removed and marked finished first, so trigger checks started from later
        /// steps no longer see it. Then come the logs, consumes, rewards, movie, reset, and next or
        /// group completion, then the givs removal and map refreshes.
        /// </summary>
        private void HandleMissionFinished(Mission mission, MissionFinish missionFinish, int finishIndex) {
            // The group lookup result is used without a null check.
            var missionGroup = sceneProxy.MissionData.GetGroup(mission.groupId);
            RemoveMission(mission, missionGroup.missionType, true);

            string hitTrigger = "任务命中：" + missionGroup.name + "/" + mission.name;
            LogOutService.Instance.LogInfo(hitTrigger, LogType.Log);
            if (FTConfig.EnableTest) {
                UIService.Instance.ShowFloatText(hitTrigger);
            }
            // One hard-coded mission id also gives EBuff.鬼火 to every player and shows a tip naming
            // it.
            if (mission.id == 99007002) {
                foreach (var player in PlayerService.Instance.GetAllPlayer()) {
                    player.AddBuff(EBuff.鬼火);
                }
                var buffName = LocalizationService.GetUIText(EUIString.获得BuffX, LocalizationService.GetUIText(EUIText.鬼火));
                Game.Get().SendNotification("CV_TIPTEXT_SHOW", buffName);
            }
            // finishIndex records which finish entry fired for the mission log.
            sceneProxy.MissionInfo.AddLogFinished(mission.groupId, mission.id, finishIndex);

            // Consumes are applied before rewards; money is deducted through the bag as a fixed
            // item id of type 金币, and an Hp consume for a missing player is skipped.
            foreach (var consume in missionFinish.consumeList) {
                if (consume.consumeType == EConsumeType.物品) {
                    GameFacade.GetBagMgr().DecreaseItemInBag(consume.itemId, consume.value, consume.itemType);
                } else if (consume.consumeType == EConsumeType.金钱) {
                    GameFacade.GetBagMgr().DecreaseItemInBag(999u, consume.value, EItemType.金币);
                } else if (consume.consumeType == EConsumeType.Hp) {
                    var player = PlayerService.Instance.GetPlayer(consume.playerId);
                    if (player != null) {
                        player.DirectHarm(consume.value);
                    }
                }
            }

            // Item, experience and money rewards are gathered into one list, while 属性 and Hp
            // rewards apply immediately.
            List<ItemData> itemDatas = new List<ItemData>();
            foreach (var reward in missionFinish.rewardList) {
                switch (reward.type) {
                    case EMissionReward.物品: {
                        var itemData = new ItemData(reward.itemId, reward.value, reward.itemType);
                        itemDatas.Add(itemData);
                        break;
                    }
                    case EMissionReward.经验:
                        itemDatas.Add(new ItemData(reward.value, EItemType.经验));
                        break;
                    case EMissionReward.金钱:
                        itemDatas.Add(new ItemData(reward.value, EItemType.金币));
                        break;
                    case EMissionReward.属性:
                        sceneProxy.SetStyleAttribute(reward.attributeType, reward.value);
                        break;
                    case EMissionReward.Hp: {
                        var player = PlayerService.Instance.GetPlayer(reward.playerId);
                        if (player != null) {
                            player.AddHP(reward.value);
                        }
                        break;
                    }
                }
            }
            if (itemDatas.Count > 0) {
                // When a dialog is open, the items and the showRewardBox flag go to UIDialog, and
                // this method does not add them to the bag itself.
                if (UIService.IsDialogOpen) {
                    (UIService.Instance.GetUIBaseByName(UIName.UIDialog) as UIDialog).AddRewardItems(itemDatas, missionFinish.showRewardBox);
                } else {
                    if (missionFinish.showRewardBox) {
                        // With a reward box, the items reach the bag only when the popup's
                        // callback runs.
                        UIService.Instance.ShowGlobalItem(itemDatas, LocalizationService.GetUIText(EUIText.获得物品), () => {
                            GameFacade.GetBagMgr().IncreaseItemsInBag(itemDatas);
                        });
                    } else {
                        GameFacade.GetBagMgr().IncreaseItemsInBag(itemDatas);
                    }
                }
            }
            if (missionFinish.fixedMov != null) {
                GameFacade.GetEventMgr().PlayMovie(missionFinish.fixedMov.eventName);
            }

            // A null reset is ignored inside HandleMissionReset.
            HandleMissionReset(missionFinish.reset);

            // A null next list adds nothing; an empty one finishes a 主线 or 支线 group as done.
            if (missionFinish.next != null) {
                AddNewMission(missionGroup, missionFinish.next);
            }
            //放弃任务
            if (missionFinish.givs != null) {
                // Listed ids in the same group are removed without being marked finished, and ids
                // that do not resolve are ignored.
                foreach (var missionId in missionFinish.givs) {
                    var groupData = sceneProxy.MissionData.GetGroup(mission.groupId);
                    var missionData = sceneProxy.MissionData.GetMission(mission.groupId, missionId);
                    if (missionData != null) {
                        RemoveMission(missionData, groupData.missionType, false);
                        LogOutService.Instance.LogDebug("放弃任务：" + missionData.name);
                    }
                }
            }
            //检测监听任务是否完成
            trackMgr.trackFlow.CheckMonitorTask();
            //刷新事件障碍物
            GameFacade.GetMapMgr().RefreshEventObstacle();
            // Refreshes map mission markers after all additions and removals above.
            GameFacade.GetMapMgr().RefreshMapMission();
        }

        /// <summary>
        /// Each flag gates its own step, and the steps run in a fixed order, so a clear flag
        /// applied after a list undoes that list.
        /// </summary>
        public void HandleMissionReset(MissionReset missionReset) {
            if (missionReset == null) {
                return;
            }
            if (missionReset.openCharacter) {
                foreach (var pair in missionReset.characterListOpen) {
                    // Opening goes through CheckAndOpenCharacter, while closing calls OpenData
                    // directly.
                    sceneProxy.CheckAndOpenCharacter(pair.characterId);
                }
            }
            if (missionReset.closeCharacter) {
                foreach (var pair in missionReset.characterListClose) {
                    sceneProxy.OpenData.CloseCharacter(pair.characterId);
                }
            }
            if (missionReset.setNpcPos) {
                foreach (var pair in missionReset.npcPosOperationList) {
                    trackMgr.HandleNpcPos(pair);
                }
            }
            if (missionReset.setTimePeriod) {
                // A None period keeps the current period but still applies the pause or continue
                // setting; other EControl values leave the counter alone.
                if (missionReset.timePeriod != ETimePeriod.None) {
                    sceneProxy.SetTimePeriod(missionReset.timePeriod);
                }

                switch (missionReset.allowAutoCount) {
                    case EControl.暂停:
                        sceneProxy.StopTimePeriod();
                        break;
                    case EControl.继续:
                        sceneProxy.ContinueTimePeriod();
                        break;
                }
            }
            if (missionReset.setFollow) {
                // Anything other than 开启 disables following.
                bool allow = missionReset.allowFollow == EControl.开启;
                sceneProxy.OpenData.SetCharacterFollow(missionReset.follower.characterId, allow);
            }
            if (missionReset.setTrader) {
                int npcId = missionReset.trader.characterId;
                var allow = missionReset.allowSale == EControl.开启;
                var success = sceneProxy.OpenData.SetTraderAllow(npcId, allow);
                // Only enabling a trader whose setting call reports success resets that trader's
                // refreshDay to 0.
                if (allow && success) {
                    //重置鉴定次数
                    sceneProxy.DealData.GetInfo(npcId).refreshDay = 0;
                }
            }
            if (missionReset.setInteractive) {
                int npcId = missionReset.interactiveNpc.characterId;
                var allow = missionReset.allowInteractive == EControl.开启;
                // Same 开启 rule as follow and trader: any other value disables interaction.
                sceneProxy.OpenData.SetInteractiveAllow(npcId, allow);
            }

            if (missionReset.openElevator) {
                foreach (var setting in missionReset.elevatorListOpen) {
                    // Elevator settings are cast to uint ids before use.
                    sceneProxy.OpenData.OpenElevator((uint)setting);
                }
            }
            if (missionReset.forbiddenElevator) {
                foreach (var setting in missionReset.elevatorListForbidden) {
                    sceneProxy.OpenData.ForbiddenElevator((uint)setting);
                }
            }
            // Runs after the forbid list, so with both flags set every forbidden elevator ends up
            // cleared, including ones just added.
            if (missionReset.clearForbiddenElevator) {
                sceneProxy.OpenData.ClearForbiddenElevator();
            }
            //禁用门地图索引
            if (missionReset.setForbiddenDoor) {
                foreach (MapDoorSelector door in missionReset.doorListForbidden) {
                    // forbiddenDoor picks add or remove for every door in the list.
                    if (missionReset.forbiddenDoor) {
                        sceneProxy.OpenData.AddForbiddenDoor(door.doorIndex);
                    } else {
                        sceneProxy.OpenData.RemoveForbiddenDoor(door.doorIndex);
                    }
                }
            }
            // As with elevators, clearing after the list leaves no forbidden doors.
            if (missionReset.clearForbiddenDoor) {
                sceneProxy.OpenData.ClearForbiddenDoor();
            }
            // Each listed group that resolves is closed through FinishMissionGroup with isDone
            // false; the map and UI refresh once only if at least one group resolved.
            if (missionReset.closeBranch) {
                bool needRefresh = false;
                foreach (var missionGroupId in missionReset.branchListClose) {
                    var missionGroup = sceneProxy.MissionData.GetGroup(missionGroupId);
                    if (missionGroup != null) {
                        FinishMissionGroup(missionGroup, false);
                        needRefresh = true;
                    }
                }
                if (needRefresh) {
                    GameFacade.GetMapMgr().RefreshMapMission();
                    Game.Get().SendNotification("CV_MISSION_REFRESH");
                }
            }
            //其他参数
            if (missionReset.setOther) {
                if (missionReset.miSiTeFighting) {
                    // Opens one hard-coded character id.
                    sceneProxy.CheckAndOpenCharacter(49);
                }
                if (missionReset.allowStyleAttributeSetting) {
                    // The tip appears only the first time the save flag flips to true.
                    if (!sceneProxy.saveData.allowStyleAttributeSetting) {
                        sceneProxy.saveData.allowStyleAttributeSetting = true;
                        UIService.Instance.ShowGlobalTip(LocalizationService.GetUIText(EUIText.系统提示),
                            LocalizationService.GetUIText(EUIText.属性洗点开启), () => { });
                    }
                }
                // 锁定 stores bgmId and 解锁 stores 0; other values leave the lock as it is.
                switch (missionReset.bgmLock) {
                    case ELockType.锁定:
                        sceneProxy.saveData.bgmLock = missionReset.bgmId;
                        break;
                    case ELockType.解锁:
                        sceneProxy.saveData.bgmLock = 0;
                        break;
                }
                // 无 means no change for either key.
                if (missionReset.addOpenKey != OpenKeyType.无) {
                    sceneProxy.OpenData.AddOpenKey(missionReset.addOpenKey);
                }
                if (missionReset.removeOpenKey != OpenKeyType.无) {
                    sceneProxy.OpenData.RemoveOpenKey(missionReset.removeOpenKey);
                }
                if (missionReset.achievement != EAchievement.无) {
                    SaveService.UpdateAchievement(missionReset.achievement);
                }
                if (missionReset.forbiddenNpcMurmur) {
                    // One-way: nothing in this method clears the flag.
                    sceneProxy.saveData.forbiddenNpcMurmur = true;
                }
                if (missionReset.clearBattleCache) {
                    sceneProxy.ClearBattleCache();
                }
            }
        }

        //在当前返回任务执行判断 对话选项返回任务执行判断
        private void AddNewMission(MissionGroupConfig nowMissionGroup, List<int> nextList) {
            // An empty list ends the chain; only 主线 and 支线 groups are finished as done, and other
            // types simply get no new mission.
            if (nextList.Count == 0) {
                if (nowMissionGroup.missionType == EMissionType.主线 || nowMissionGroup.missionType == EMissionType.支线) {
                    FinishMissionGroup(nowMissionGroup, true);
                    GameFacade.GetMapMgr().RefreshMapMission();
                    Game.Get().SendNotification("CV_MISSION_REFRESH");
                }
            } else {
                // Each next id is looked up in the same group and added with updateGroup true if
                // it exists and is not already active.
                foreach (int missionId in nextList) {
                    Mission mission = sceneProxy.MissionData.GetMission(nowMissionGroup.id, missionId);
                    if (mission != null && !ContainMission(mission)) {
                        // After adding, the mission is checked with 拥有物品 and no payload, so an
                        // item already held completes it at once; this can recurse into
                        // HandleMissionFinished.
                        AddMission(mission, nowMissionGroup.missionType);
                        if (nowMissionGroup.missionType == EMissionType.主线 || nowMissionGroup.missionType == EMissionType.支线) {
                            ShowNewMission(mission, nowMissionGroup);
                        }
                        //如果已经拥有物品 检测可以完成的任务
                        CheckMissionTrigger(mission, EMissionCondition.拥有物品);
                    }
                }
            }
        }

        /// <summary>
        /// Missions without simple tip text change neither current mission nor UI. A 主线 mission
        /// always becomes current, and a 支线 mission replaces the branch mission unless its group is
        /// the tagged group.
        /// </summary>
        private void ShowNewMission(Mission newMission, MissionGroupConfig missionGroup) {
            if (string.IsNullOrEmpty(newMission.tipSimple)) {
                //没有UI提示
                return;
            }
            var missionInfo = sceneProxy.MissionInfo;
            bool showUI = false;
            if (missionGroup.missionType == EMissionType.主线) {
                nowMainMission = newMission;
                showUI = true;
            } else if (missionGroup.missionType == EMissionType.支线) {
                if (missionInfo.groupIdTagged != missionGroup.id) {
                    nowBranchMission = newMission;
                }
                showUI = true;
            }
            // The group is added to showableGroup once, whatever the type.
            if (!missionInfo.showableGroup.Contains(missionGroup.id)) {
                missionInfo.showableGroup.Add(missionGroup.id);
            }
            if (showUI) {
                var tip = LocalizationService.GetUIText(EUIString.事件进展X, LocalizationService.GetMissionGroupName(missionGroup));
                Game.Get().SendNotification("CV_GAME_INFO", new TextInfo(tip));
                Game.Get().SendNotification("CV_MISSION_REFRESH");
            }
        }

        /// <summary>
        /// Removes all active missions of the group without marking them finished and drops its
        /// latest-mission entry. Only 主线 and 支线 groups are recorded as done or closed, and only
        /// closing writes a log here.
        /// </summary>
        public void FinishMissionGroup(MissionGroupConfig missionGroup, bool isDone = false) {
            // Iterates a copy because RemoveMission changes the list.
            foreach (var mission in missions.ToArray()) {
                if (mission.groupId == missionGroup.id) {
                    RemoveMission(mission, missionGroup.missionType, false);
                }
            }
            if (groupMissionDic.ContainsKey(missionGroup.id)) {
                groupMissionDic.Remove(missionGroup.id);
            }
            if (missionGroup.missionType == EMissionType.主线 || missionGroup.missionType == EMissionType.支线) {
                if (isDone) {
                    doneGroup.Add(missionGroup);
                    // Completing one hard-coded group strengthens one hard-coded skill for one
                    // player, shows a tip and updates ShiLing's gas setting if it exists.
                    if (missionGroup.id == 3006) {
                        var playerInfo = sceneProxy.GetPlayerInfo(EPlayerId.浮叶);
                        var skillId = 231;
                        playerInfo.skill.AddStrengthen(skillId);
                        var text = LocalizationService.GetUIText(EUIString.X强化, LocalizationService.GetSkillName(skillId));
                        Game.Get().SendNotification("CV_TIPTEXT_SHOW", text);
                        var shiLing = PlayerService.Instance.ShiLing;
                        if (shiLing != null) {
                            shiLing.UpdateGasSetting();
                        }
                    }
                } else {
                    closeGroup.Add(missionGroup);
                    sceneProxy.MissionInfo.AddLogClosed(missionGroup.id);
                }
                var missionInfo = sceneProxy.MissionInfo;
                // Clears the tag if it pointed at this group, whether the group was done or
                // closed.
                if (missionInfo.groupIdTagged == missionGroup.id) {
                    missionInfo.groupIdTagged = 0;
                }
            }
        }

        /// <summary>
        /// Only NPC对话 conditions of dialog type 对话 in 主线 or 支线 missions touch a set; other types
        /// and option dialogs are ignored.
        /// </summary>
        public void UpdateDialogOptionSet(Mission mission, EMissionType missionType, bool add) {
            for (int i = 0; i < mission.finishList.Count; i++) {
                foreach (var condition in mission.finishList[i].conditionList) {
                    HashSet<DialogTable> set = null;
                    if (condition.type == EMissionCondition.NPC对话) {
                        if (condition.dialogType == EDialogType.对话) {
                            if (missionType == EMissionType.主线) {
                                set = dialogInMainSet;
                            } else if (missionType == EMissionType.支线) {
                                set = dialogInBranchSet;
                            }
                        }
                        if (set != null) {
                            if (add) {
                                var table = TableService.GetDialogTable(condition.dialogOrOptionId);
                                if (table != null) {
                                    set.Add(table);
                                }
                            } else {
                                // Removal finds entries by id rather than by reference, so it
                                // works even when the stored table instance differs; if several
                                // entries share an id, only the last one found is removed.
                                DialogTable removeTable = null;
                                foreach (var lastDialog in set) {
                                    if (lastDialog.id == condition.dialogOrOptionId) {
                                        removeTable = lastDialog;
                                    }
                                }
                                if (removeTable != null) {
                                    set.Remove(removeTable);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
