/*
 * Builds an elevator destination menu for the ObjectEvent passed in data[0]. It reads the elevator
 * table, finds the current level by the door task's map id, and lists every other level plus a
 * close option; locked levels are shown disabled. Trigger records the from and to levels in
 * FTConfig, picks an exit animation name from the current level and direction, edits the door task
 * and its next task, and then achieves the door task. Closing always exits the event.
 */
using UnityEngine;
using System.Collections.Generic;
using Stars;

namespace LORVETRO
{
	public class UIOptionElevator : UIOption
	{
		private ObjectEvent elevatorEvent;

		private List<UIInteractive> allInteractives = new List<UIInteractive>();
		private List<ElevatorTable> tableList = new List<ElevatorTable>();
		private ElevatorTable currentLevel;

		private int yIndex = 0;

		public override void Init(params object[] data){
			base.Init (data);
			elevatorEvent = (ObjectEvent)data[0];
			Dictionary<uint,IConfig> dic = ConfigDataManager.GetDataDictionary<ElevatorTable> ();
			uint curId = (uint)elevatorEvent.doorTask.evt.map;
			foreach (ElevatorTable elevator in dic.Values) {
				if (elevator.mapId == curId) {
					currentLevel = elevator;
				}
				// Inserting at id - 1 orders the list by id; each index must not exceed the
				// current count, or Insert throws.
				tableList.Insert ((int)(elevator.id - 1), elevator);
			}
			
			// currentLevel must have been found above, or reading its id throws.
			foreach (ElevatorTable elevator in tableList) {
				if (elevator.id != currentLevel.id) {
					CreateOption (elevator.id.ToString(), LocalizationService.GetUIText (EUIString.前往X, LocalizationService.GetElevatorName (elevator)), elevator.id);
				}
			}
			CreateOption ("关闭", LocalizationService.GetUIText (EUIText.关闭), 0);
			InteractiveUIInit (allInteractives, true);
		}

		public override void Close(GameObject go = null){
			base.Close (go);
			elevatorEvent.Exit ();
		}

		private GameObject CreateOption(string goName,string content,uint levelId){
			GameObject go = CreateOption (goName, content);
			// Id 0 is the close row and is always enabled; yIndex counts only enabled rows, so
			// navigation indices stay contiguous.
			if (levelId == 0 || sceneProxy.OpenData.CheckElevatorOpen (levelId)) {
				UIInteractive ui = FTHelper.FindChildNode (go, "bg").GetOrAddComponent<UIInteractive> ();
				ui.y = yIndex;
				ui.id = levelId;
				RegisterAllEvent (ui);
				allInteractives.Add (ui);
				yIndex++;
			} else {
				DisableOption (go);
			}
			return go;
		}
		
		public override void Trigger(GameObject obj){
			uint id = obj.GetComponent<UIInteractive> ().id;
			// Close has id 0 and skips straight to Close below.
			if (id > 0) {
				foreach (ElevatorTable elevator in tableList) {
					if (elevator.id == id) {
						FTConfig.elevatorTo = elevator;
						FTConfig.elevatorFrom = currentLevel;
						break;
					}
				}
				string movName = null;
				// For levels 2 to 4, a target id above the current one picks the first name of the
				// pair; any other current id leaves movName null.
				switch (currentLevel.id) {
				    case 1:
					movName = "电梯离开初始房间动画";
					break;
				    case 2:
					if (id > currentLevel.id) {
						movName = "电梯离开生活区下行";
					} else {
						movName = "电梯离开生活区上行";
					}
					break;
				    case 3:
					if (id > currentLevel.id) {
						movName = "电梯离开地下1层下行";
					} else {
						movName = "电梯离开地下1层上行";
					}
					break;
				    case 4:
					if (id > currentLevel.id) {
						movName = "电梯离开地下2层下行";
					} else {
						movName = "电梯离开地下2层上行";
					}
					break;
				    case 5:
					movName = "电梯离开地下3层上行";
					break;
				}

				ShiLing shiLing = SingletonMonoBehaviour<PlayerService>.Instance.ShiLing;
				if (shiLing != null) {
					shiLing.headGrid.transform.localScale = Vector3.zero;
				}

                SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(316, 1f, false, EAudioType.音效, 0f);

				NormalTask elevatorNextTask = elevatorEvent.doorTask;
                // The door task's first next id must be in taskDic as a NormalTask with at least
                // one SpeMovs entry.
                NormalTask actTask1 = (NormalTask)GameFacade.GetTrackMgr().trackFlow.taskDic[elevatorNextTask.next[0]];
                actTask1.SpeMovs[0].movName = "事件/电梯传送";
                elevatorNextTask.fixedMov.eventName = "出入口/" + movName;
                elevatorNextTask.Achieve(false);
			}
			// Runs for every choice, and the Close override then exits the elevator event.
			Close ();
		}
	}
}
