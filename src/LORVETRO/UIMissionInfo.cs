/*
 * Mission tab. The list shows tracked mission groups under an in-progress heading, main-line
 * groups before side groups, then a completed heading with done and closed groups. Picking an
 * entry reads the group id back from the object name and fills a scrollable log panel. The tag
 * button toggles the single tagged side group stored on MissionInfo, sends CV_MISSION_REFRESH, and
 * updates each entry's tag marker through allGroupDic. Outside mobile mode, Update scrolls the log
 * with the right stick and clicks the tag button on UI confirm.
 */
using Stars;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
	/// <summary>
	/// 任务
	/// </summary>
	public class UIMissionInfo : UITabListChild
	{
		[Header("任务")]
		public GameObject optionLabelTemplate;
		public GameObject logTemplate;
		public Transform logParent;
		public UILabel client;
		/// <summary>
		/// Group currently shown in the log. ShowDetail sets it, and the tag handling reads it.
		/// </summary>
		public int focusGroupId;

		public UILabelButton tagBtn;
		private UIDescribe logDescribe;
		/// <summary>
		/// Maps a group id to its list entry. Only the first entry for a repeated id is kept, and
		/// only that entry's tag marker is toggled.
		/// </summary>
		private Dictionary<int, GameObject> allGroupDic = new Dictionary<int, GameObject>();
		/// <summary>
		/// Running row index for option entries; heading labels do not advance it.
		/// </summary>
		private int missionNumber = 0;
		private TrackMission trackMission;
		public override void Init(params object[] data)
		{
			trackMission = GameFacade.GetTrackMgr().trackMission;
			itemGridScroll = CreateGridScroll(ParentFrame.leftGridTransArr[0]);
			base.Init(data);

			// Depth is one above the frame's base panel, so the log draws over it.
			logDescribe = CreateDescribe(logParent, ParentFrame.basePanel.depth + 1, 950, 700, 0, true, false, EDescribeBgStyle.角, null, true, 60);
			logDescribe.SetButton(tagBtn.transform);
			logDescribe.SetAnchorGo(client.transform, new Vector3(-20, 0, 0), UIAnchor.Side.BottomRight);
			logDescribe.AddBgAlpha(true);

			tagBtn.RegisterMouseEvent(this, HandleTag);

			CreateMission();

			CloseUI();
		}

		protected override void Update()
		{
			// Mobile mode skips both base.Update and the stick and confirm handling below.
			if (FTConfig.MobileMode)
			{
				return;
			}
			base.Update();

			//右摇杆视野拖拽 
			float value = HandleInput.GetRightStickV();
			if (value != 0)
			{
				// The scroll distance scales with stick deflection, so a half-tilted stick scrolls
				// half as far.
				logDescribe.Scroll(FTConfig.RightStickScroll * value);
			}

			if (InputService.CheckUIOK())
			{
				tagBtn.Click();
			}
		}

		protected override void InitHandheld()
		{
			base.InitHandheld();
			optionLabelTemplate.transform.GetOrAddComponent<UIListItem>().Init(handheldItemWidth, itemGridScroll.itemHeight);
		}

		protected override void InitDesktop()
		{
			pcListFrameHeight = 650;
			base.InitDesktop();
			optionLabelTemplate.transform.GetOrAddComponent<UIListItem>().Init(360, itemGridScroll.itemHeight);
		}

		private void CreateMission()
		{
			// All list state is reset so that CreateMission can rebuild the whole list from
			// scratch.
			itemGridScroll.Clear();
			missionNumber = 0;
			allGroupDic.Clear();

			MissionInfo missionInfo = sceneProxy.MissionInfo;
			Dictionary<int, Mission> groupMissionDic = trackMission.groupMissionDic;
			var mainList = new List<MissionGroupConfig>();
			var subList = new List<MissionGroupConfig>();

			// Only groups that have a tracked mission and are in showableGroup are listed. Types
			// other than main-line and side are skipped.
			foreach (var item in groupMissionDic.Values)
			{
				MissionGroupConfig missionGroup = sceneProxy.MissionData.GetGroup(item.groupId);
				if (missionGroup.missionType == EMissionType.主线)
				{
					if (missionInfo.showableGroup.Contains(missionGroup.id))
						mainList.Add(missionGroup);
				}
				else if (missionGroup.missionType == EMissionType.支线)
				{
					if (missionInfo.showableGroup.Contains(missionGroup.id))
						subList.Add(missionGroup);
				}
			}

			// The in-progress heading is always added, even when both lists are empty.
			InitMissionLabel(LocalizationService.GetUIText(EUIText.进行中));
			foreach (var item in mainList)
			{
				InitMissionOption(item);
			}

			foreach (var item in subList)
			{
				InitMissionOption(item);
			}

			// The completed section appears only when a done or closed group exists. For example,
			// with one done group and none closed, it adds the heading plus one entry.
			if (trackMission.doneGroup.Count > 0 || trackMission.closeGroup.Count > 0)
			{
				InitMissionLabel(LocalizationService.GetUIText(EUIText.已完成));
				foreach (var item in trackMission.doneGroup)
				{
					InitMissionOption(item);
				}

				foreach (var item in trackMission.closeGroup)
				{
					InitMissionOption(item);
				}
			}

			InteractiveUIInit(itemGridScroll.interactiveList);
			itemGridScroll.ReposInteractivsScroll();

			RefreshGroupTag();
		}

		private void InitMissionLabel(string groupName)
		{
			GameObject go = itemGridScroll.CreateItem(optionLabelTemplate, groupName);
			UILabel lable = FTHelper.FindChildNodeComponent<UILabel>(go, ETransformName.name.ToString());
			lable.text = FTHelper.BoldText(groupName);
			// Headings get a bare UIInteractive with no events registered and no row index.
			go.transform.GetOrAddComponent<UIInteractive>();
		}

		private void InitMissionOption(MissionGroupConfig missionGroup)
		{
			string name = LocalizationService.GetMissionGroupName(missionGroup);
			if (missionGroup.missionType == EMissionType.主线)
			{
				name += ("(" + LocalizationService.GetUIText(EUIText.主线) + ")");
			}
			// The first argument is the group id as text; ShowDetail recovers the id with
			// int.Parse(obj.name).
			UIInteractive interactive = itemGridScroll.CreateInteractiveItem<UIInteractive>(missionGroup.id + "", name);
			// All options share one column; y counts options only.
			interactive.x = 0;
			interactive.y = missionNumber;
			RegisterAllEvent(interactive);
			// A group listed in both doneGroup and closeGroup is created twice, but only the first
			// entry is stored here.
			if (!allGroupDic.ContainsKey(missionGroup.id))
				allGroupDic.Add(missionGroup.id, interactive.gameObject);
			missionNumber++;
		}

		private void ShowDetail(GameObject obj)
		{
			this.focusGroupId = int.Parse(obj.name);

			MissionGroupConfig missionGroup = sceneProxy.MissionData.GetGroup(focusGroupId);
			string groupName = LocalizationService.GetMissionGroupName(missionGroup);
			logDescribe.SetInfo(groupName, "");
			// The client line is left blank when the group has no client.
			client.text = string.IsNullOrEmpty(missionGroup.client) ? "" : LocalizationService.GetUIText(EUIString.委托人X, LocalizationService.GetMissionGroupClient(missionGroup));

			// The tag button is shown only for unfinished side groups.
			bool showTag = false;
			if (missionGroup.missionType == EMissionType.支线
				&& !trackMission.GetFinishGroupList().Contains(missionGroup))
			{
				showTag = true;
			}
			tagBtn.Display(showTag);
			if (showTag)
			{
				SetTagBtn();
			}
			// One counter numbers the plain log lines and the group-log entries together. Two
			// non-empty plain lines take 1 and 2, so the first mission gets 3.
			int number = 1;
			MissionInfo missionInfo = sceneProxy.MissionInfo;
			List<string> logList = missionInfo.GetLog(focusGroupId);
			if (logList != null)
			{
				for (int i = 0; i < logList.Count; i++)
				{
					// Empty log lines are skipped without using up a number.
					if (!string.IsNullOrEmpty(logList[i]))
					{
						logDescribe.AddInfo(number + "." + logList[i] + "\r\n\r\n");
						number++;
					}
				}
			}

			MissionGroupLog missionGroupLog = missionInfo.GetGroupLog(focusGroupId);
			if (missionGroupLog != null)
			{
				Color labelColor = FTConfig.uiLabelFocusColor;
				for (int i = 0; i < missionGroupLog.list.Count; i++)
				{
					MissionGroupLogItem groupLogItem = missionGroupLog.list[i];
					Mission mission = sceneProxy.MissionData.GetMission(focusGroupId, groupLogItem.missionId);
					if (mission != null)
					{
						//任务提示 
						string logStr = LocalizationService.GetMissionTipSimple(mission);
						string logDetail = LocalizationService.GetMissionTipDetail(mission);
						// A simple tip takes the numbered, colored line, with the detail shown
						// plain below it. Without a simple tip, the detail takes the numbered line
						// instead.
						bool existsInfo = !string.IsNullOrEmpty(logStr);
						if (existsInfo)
						{
							logDescribe.AddInfo(number + "." + logStr + "\r\n", labelColor, true);
						}
						if (!string.IsNullOrEmpty(logDetail))
						{
							if (!existsInfo)
							{
								logDescribe.AddInfo(number + "." + logDetail + "\r\n", labelColor, true);
							}
							else
							{
								logDescribe.AddInfo(logDetail + "\r\n");
							}
						}
						// The number advances for each found mission, even when both texts are
						// empty.
						number++;
						// 任务完成表现
						if (groupLogItem.missionFinishIndex >= 0 && mission.finishList.Count > groupLogItem.missionFinishIndex)
						{
							string logResult = LocalizationService.GetMissionTipFinished(mission.finishList[groupLogItem.missionFinishIndex], groupLogItem.missionId, groupLogItem.missionFinishIndex);
							if (!string.IsNullOrEmpty(logResult))
							{
								logDescribe.AddInfo(logResult + "\r\n");
							}
						}

						// 任务分支关闭
						if (groupLogItem.logClose)
						{
							string logResult = LocalizationService.GetMissionGroupLogClose(missionGroup);
							if (!string.IsNullOrEmpty(logResult))
							{
								logDescribe.AddInfo(number + "." + logResult + "\r\n");
							}
							number++;
						}
						logDescribe.AddInfo("\r\n");
					}
				}
			}
			// Layout is rebuilt first, so that scrolling to the bottom brings the last added line
			// into view.
			logDescribe.Reposition();
			logDescribe.ScrollToBottom();
		}

		private void SetTagBtn()
		{
			// The default text is cancel; it changes to the tag text whenever the focused group is
			// not the tagged one.
			EUIText tagText = EUIText.取消标记;
			if (sceneProxy.MissionInfo.groupIdTagged != focusGroupId)
			{
				tagText = EUIText.标记任务;
			}
			tagBtn.SetText(tagText);
		}

		#region 交互事件 
		public override void PickOn(GameObject obj)
		{
			base.PickOn(obj);
			itemGridScroll.Scroll(obj);
			ShowDetail(obj);
		}

		private void HandleTag()
		{
			MissionGroupConfig missionGroupConfig = sceneProxy.MissionData.GetGroup(focusGroupId);
			// This repeats ShowDetail's condition for showing the button, so main-line, finished
			// or missing groups leave the tag unchanged.
			if (missionGroupConfig == null || missionGroupConfig.missionType != EMissionType.支线
				|| trackMission.GetFinishGroupList().Contains(missionGroupConfig))
				return;
			MissionInfo missionInfo = sceneProxy.MissionInfo;
			if (missionInfo.groupIdTagged != focusGroupId)
			{
				// Only one group can be tagged at a time, and 0 means none. Tagging a group clears
				// nowBranchMission when that mission belongs to the same group.
				missionInfo.groupIdTagged = focusGroupId;
				if (trackMission.nowBranchMission != null && trackMission.nowBranchMission.groupId == focusGroupId)
				{
					trackMission.nowBranchMission = null;
				}
			}
			else
			{
				missionInfo.groupIdTagged = 0;
			}

			Game.Get().SendNotification("CV_MISSION_REFRESH");
			RefreshGroupTag();
		}

		private void RefreshGroupTag()
		{
			MissionInfo missionInfo = sceneProxy.MissionInfo;
			foreach (var item in allGroupDic)
			{
				bool active = false;
				if (item.Key == missionInfo.groupIdTagged)
				{
					active = true;
				}
				// Each entry's tag child is shown only for the tagged group, so re-tagging moves
				// the marker.
				FTHelper.FindChildNode(item.Value, ETransformName.tag.ToString()).gameObject.SetActive(active);
			}
			// The button text is refreshed only while the button is shown.
			if (tagBtn.isActiveAndEnabled)
			{
				SetTagBtn();
			}
		}
		#endregion
	}
}
