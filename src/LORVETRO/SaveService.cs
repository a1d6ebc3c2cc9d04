/*
 * Central owner of the system save (settings, key maps, achievements, the default auto-save slot)
 * and the manual-save slots, and the code that applies their display settings. Awake loads both
 * files, may replace them with Steam cloud copies, substitutes fresh objects for missing ones,
 * then applies window mode, vsync and key bindings. SaveDefault stores a scene snapshot in memory
 * and raises saveSystemFlag; the system file is written only by a later ExportSystemSave, which
 * OnApplicationQuit also calls. Manual saves are written straight away by SaveFixed. In test
 * builds, statistics entries collect in memory and are dumped to disk on quit.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using Stars;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
namespace LORVETRO
{
	public class SaveService : SingletonMonoBehaviour<SaveService>
	{
		public SystemSave systemSave;
		public ManualSave manualSave;
		public bool saveSystemFlag;

		[DllImport("user32.dll")]
		private static extern IntPtr GetForegroundWindow();

		[DllImport("user32.dll")]
		private static extern IntPtr SetWindowLong(IntPtr hwnd, int _nIndex, int dwNewLong);

		[DllImport("user32.dll")]
		private static extern bool SetWindowPos(
			IntPtr hWnd,
			int hWndInsertAfter,
			int X, int Y, int cx, int cy,
			uint uFlags);
		private const int WS_BORDER = 0x00800000;
		private const int WS_POPUP = unchecked((int)0x80000000);
		private const int GWL_STYLE = -16;
		private const uint SWP_SHOWWINDOW = 0x0040;

		/// <summary>
		/// Reset to zero by SaveDefault; nothing here advances it.
		/// </summary>
		public static float saveTimeCount;
		private SceneProxy sceneProxy;

		private void PartialAwake()
        {
			sceneProxy = Game.Get().RetrieveProxy(nameof(SceneProxy)) as SceneProxy;
			SetKeyMapInput();
		}

		private void PartialQuit()
        {
			SaveStatisticsData();
		}

		/// <summary>
		/// Picks whichever of the default save and the newest manual save has the later
		/// saveInfo.time, and a tie keeps the default. For example, default at 10:00 and manual at
		/// 10:05 loads the manual one. With neither present it starts a new game. Otherwise it
		/// stops the music and switches UI and scene data inside the fade callback.
		/// </summary>
		public void LoadNewestSave()
        {
			var defaultSaveData = DefaultSave;
            var manualSaveData = ManualSave.GetNewestSave();

            if (defaultSaveData == null)
            {
                defaultSaveData = manualSaveData;
            }
            else if (manualSaveData != null && manualSaveData.saveInfo.time > defaultSaveData.saveInfo.time)
            {
                defaultSaveData = manualSaveData;
            }

            if (defaultSaveData == null)
            {
				UIService.Instance.PartialNewGame();
				return;
			}

			AudioSystem.Get().StopAllBgm();
			FlipService.Instance.FadeScreenColorIn(() =>
			{
				UIService.Instance.CloseAllUI();
				UIService.Instance.CloseAllPop(false);

				FTConfig.runningMode = ERunningMode.正常运行;
				sceneProxy.SetSaveData(defaultSaveData);

				UIService.Instance.OpenUI(UIName.UIGame, new GameScene());
				UIService.Instance.OpenUI(UIName.UIMiniMap, new MiniMap());
			});
		}

		/// <summary>
		/// Started by SetScreen for 无边框窗口模式 just after SetResolution. It waits 0.1 s of real time,
		/// then gives the foreground window the popup style only, which drops its border, and shows
		/// it at the origin at full-screen size.
		/// </summary>
		private IEnumerator HideWindowBorder()
		{
			yield return new WaitForSecondsRealtime(0.1f);
			int x = 0;
			int y = 0;
			int width = FTConfig.fullScreenSize[0];
			int height = FTConfig.fullScreenSize[1];
			SetWindowLong(GetForegroundWindow(), GWL_STYLE, WS_POPUP);
			SetWindowPos(GetForegroundWindow(), 0, x, y, width, height, 0x0040);
		}

		/// <summary>
		/// Order matters: both files must exist (loaded, copied from the cloud or new) before
		/// anything reads systemSave. The Steam Deck window size is forced before SetScreen so that
		/// it takes effect.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			systemSave = FTConfig.ImportSaveData<SystemSave>(FTConfig.GetSaveFileName("System"));
			manualSave = FTConfig.ImportSaveData<ManualSave>(FTConfig.GetSaveFileName("Manual"));

			if(FTConfig.AllowSteam)
            {
				FTConfig.isSteamDeck = Steamworks.SteamUtils.IsSteamRunningOnSteamDeck();
				// Passed by ref, so the cloud copy may replace either loaded object, including one
				// that was null.
				FTSteamManager.CopyCloudSave(ref systemSave, ref manualSave);
            }

			if (systemSave == null)
			{
				systemSave = new SystemSave();

				//只有在首次游戏（没有存档）的时候才会检测Steam的语言，防止玩家在存档后修改Steam语言，导致存档读取出现问题
				if (FTConfig.AllowSteam)
				{
					FTSteamManager.SynchronizeSystemLanguage();
				}
			}
			else
			{
				systemSave.AdditionalInfo();
			}

			if (manualSave == null)
			{
				manualSave = new ManualSave();
			}

			// Overrides any saved size on Steam Deck, every launch.
			if (FTConfig.isSteamDeck) systemSave.windowSize = EWindowSize.W1280x720;

			SetScreen();
			VSync();

			SetKeyMapInput();

			PartialAwake();
		}


		protected override void OnApplicationQuit()
		{
			// showUI is false because no UI should open while quitting, and nothing is written
			// unless saveSystemFlag is set.
			ExportSystemSave(false);
			PartialQuit();
			
			base.OnApplicationQuit();
		}

		public void SetKeyMapInput()
        {
			InputService.InitHandlerKeyMapInput(systemSave.keyMapHandlerDic, systemSave.keyMapKBDic);
		}

		/// <summary>
		/// Default (auto) save slot, held inside systemSave and persisted with the system file
		/// rather than the manual file.
		/// </summary>
		public static SaveData DefaultSave
		{
			get
			{
				return SaveService.Instance.systemSave.defaultSave;
			}
			set
			{
				SaveService.Instance.systemSave.defaultSave = value;
			}
		}

		public static SystemSave SystemSave
		{
			get
			{
				return SaveService.Instance.systemSave;
			}
		}

		public static ManualSave ManualSave
		{
			get
			{
				return SaveService.Instance.manualSave;
			}
			set
			{
				SaveService.Instance.manualSave = value;
			}
		}

		public static ELanguageName Language
		{
			get
			{
				return SaveService.Instance.systemSave.language;
			}
			set
			{
				SaveService.Instance.systemSave.language = value;
			}
		}

		public static bool IsChinese
		{
			get
			{
				// True for a language value of 0 or for 繁体中文.
				return Instance.systemSave.language == 0 || Instance.systemSave.language == ELanguageName.繁体中文;
			}
		}

		public static EConfirmStyle GetConfirmStyle()
		{
			return Instance.systemSave.confirmStyle;
		}


        public void VSync()
		{
			// A count of 1 syncs each frame to the vertical blank, and 0 turns vsync off.
			QualitySettings.vSyncCount = systemSave.vSync?1:0;
		}

		public void SetScreen()
		{


			if (systemSave.windowMode == EWindowMode.全屏模式)
			{
				// Resolution is only reset when not already full screen, so calling this again in
				// full-screen mode changes nothing.
				if(Screen.fullScreen == false)
				{
					int[] size = FTConfig.fullScreenSize;
					Screen.SetResolution(size[0], size[1], true);
					Screen.fullScreen = true;
				}
			}
			else if (systemSave.windowMode == EWindowMode.窗口模式)
			{
				int[] size = FTHelper.ParseWindowSize(systemSave.windowSize);
				Screen.SetResolution(size[0], size[1], false);
			}
			else if (systemSave.windowMode == EWindowMode.无边框窗口模式)
			{
				int[] size = FTConfig.fullScreenSize;

				Screen.SetResolution(size[0], size[1], false);

				StartCoroutine(HideWindowBorder());
			}
		}

		public void ExportSystemSave(bool showUI = true)
		{
			// The flag is cleared before export, so a failed write is not retried until
			// SaveDefault sets it again.
			if (saveSystemFlag)
			{
				saveSystemFlag = false;
				systemSave.time = DateTime.Now;
				bool exportSucc = FTConfig.ExportSaveData(systemSave, FTConfig.GetSaveFileName("System"));
				if (showUI && exportSucc)
				{
					UIService.Instance.OpenUI(UIName.UIAnimationSave);
				}
				Debug.Log("自动游戏存档" + (exportSucc ? "成功" : "失败"));
			}
		}

		public void SaveFixed(SaveData save)
		{
			StartCoroutine(IESaveFixed(save));
		}

		/// <summary>
		/// Shows the save animation before the write. The 0.1 s wait uses scaled game time.
		/// </summary>
		private IEnumerator IESaveFixed(SaveData save)
		{
			UIService.Instance.OpenUI(UIName.UIAnimationSave);
			yield return new WaitForSeconds(0.1f);
			manualSave.SetSave(save);

			manualSave.time = DateTime.Now;
			bool exportSucc = FTConfig.ExportSaveData(manualSave, FTConfig.GetSaveFileName("Manual"));
			if (!exportSucc)
			{
				// On a failed write, manualSave is asked to RecoverSave, so the in-memory slots
				// are not left holding the unsaved change.
				manualSave.RecoverSave();
			}
			Debug.Log("手动游戏存档" + (exportSucc ? "成功" : "失败"));
		}

		public bool CheckSaveFileExist()
		{
			return DefaultSave != null ||  manualSave.saveDic.Count > 0;
		}

		/// <summary>
		/// Lists *.gsave files in the top directory only, returned as names without the extension.
		/// If none are found, the list holds the single placeholder entry, so callers never receive
		/// an empty list.
		/// </summary>
		public static List<string> GetSaveFileList(ESaveDir eSaveDir)
		{
			var list = new List<string>();
			var path = "";
			switch (eSaveDir)
			{
				case ESaveDir.Develop:
					path = FTConfig.getLocalDataPath("Develop");
					break;
				case ESaveDir.RunTime:
					path = STUtils.getPersistentPathWrite("SaveDir");
					break;
			}

			DirectoryInfo dir = new DirectoryInfo(path);
			// 获取该目录下（不包含子目录）的所有文件对象
			FileInfo[] files = dir.GetFiles("*.gsave");
			foreach (var file in files)
			{
				list.Add(file.Name.Replace(".gsave", ""));
			}

			if (list.Count == 0)
			{
				list.Add("无");
			}

			return list;
		}

		/// <summary>
		/// Returns at once for an achievement that is already open, which also ends the recursion
		/// below. Unlocking the last ordinary one opens 收集所有奖杯 through a second call, and a third
		/// call returns early.
		/// </summary>
		public static void UpdateAchievement(EAchievement eAchievement)
		{
			if (SystemSave.CheckAchievementOpen((int)eAchievement))
			{
				return;
			}
			AchievementTable table = ConfigDataManager.GetDataById<AchievementTable>((uint)eAchievement) as AchievementTable;
			SystemSave.OpenAchievement((int)eAchievement);
			string infoText = "获得成就：" + table.name;

			Debug.Log(infoText);

            if (FTConfig.EnableTest)
            {
				UIService.Instance.ShowFloatText(infoText);
            }

            if (FTConfig.AllowSteam)
            {
				FTSteamManager.UnlockAchievement(table.id.ToString());
			}

			//检查所有成就是否已达成
			if (SystemSave.OpenAllAchievement())
			{
				UpdateAchievement(EAchievement.收集所有奖杯);
			}
		}

		public SaveData GetSaveNew()
		{
			SaveData save = new SaveData();
			save.OpenCharacter(1);
			return save;
		}

		/// <summary>
		/// Index 0 is the default save, matching the index 0 that SaveDefault writes into
		/// SaveFileInfo. Other values are cast to uint, so -1 becomes uint.MaxValue.
		/// </summary>
		public SaveData GetSave(int index)
		{
			if (index == 0)
				return DefaultSave;
			else
				return manualSave.GetSave((uint)index);
		}

		/// <summary>
		/// A null copy from the scene leaves the default save, the flag and the timer untouched.
		/// </summary>
		public void SaveDefault()
		{
			SceneProxy scene = Game.Get().RetrieveProxy(nameof(SceneProxy)) as SceneProxy;

			SaveData save = scene.CopySave();
			if (save == null)
				return;

			saveTimeCount = 0;
			saveSystemFlag = true;
			// Slot 0 marks it as the auto-save. The tracked mission may then fill in the slot's
			// display name.
			save.saveInfo = new SaveFileInfo(0, ESavetype.自动存档, save.originMapData.mapId);
			GameFacade.GetTrackMgr().trackMission.SetSaveInfoName(ref save.saveInfo);
			DefaultSave = save;
			Debug.Log("默认存档设置，" + save.saveInfo.mapId);
		}


		#region 统计器
		[Serializable]
		public class StatisticsData
		{
			public List<StatisticsEntry> list = new List<StatisticsEntry>();
		}

		[Serializable]
		public class StatisticsEntry
		{
			public System.Numerics.BigInteger entryTimeLength;

			public int mapId;
			public int mainMissionId;

			public List<System.Numerics.BigInteger> list = new List<System.Numerics.BigInteger>();
		}

		LORVETRO.StatisticsData statisticsData = new LORVETRO.StatisticsData();

		/// <summary>
		/// Stamps the entry with the current main mission and map at the moment it is added,
		/// overwriting any values the caller set.
		/// </summary>
		public void AddStatistics(LORVETRO.StatisticsEntry entry)
        {
			entry.mainMissionId = sceneProxy.MissionInfo.nowMainMissonId;
			entry.mapId = MapMgr.nowMapId;
			statisticsData.list.Add(entry);
        }

		/// <summary>
		/// Runs only when EnableTest is on. Each call with entries writes one new file, named by
		/// the current file time, beside the data folder.
		/// </summary>
		public void SaveStatisticsData()
        {
			if (!FTConfig.EnableTest)
				return;

			string path = Application.dataPath+"/../Statistics/";
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}

			if (statisticsData.list.Count > 0)
			{
				string 存档名 = path + "statistics_" + System.DateTime.Now.ToFileTime() + ".gstats";
				BinaryFormatter bf = new BinaryFormatter();
				FileStream fs = null;
				try
				{
					fs = File.Create(存档名);
					bf.Serialize(fs, statisticsData);
				}
				finally
				{
					if (fs != null)
						fs.Close();
					Debug.Log("保存统计数据：" + 存档名);

					// Done in finally, so the buffer is emptied whether or not serialization
					// succeeded.
					statisticsData = new LORVETRO.StatisticsData();
				}
			}
		}

		/// <summary>
		/// Reads *.gstats from the persistent path, not from the folder SaveStatisticsData writes
		/// to. Like GetSaveFileList, it returns one placeholder entry when nothing is found.
		/// </summary>
		public static List<string> GetStatisticsFileList()
		{
			var list = new List<string>();
			var path = STUtils.getPersistentPathWrite("Statistics/");

			DirectoryInfo dir = new DirectoryInfo(path);
			// 获取该目录下（不包含子目录）的所有文件对象
			FileInfo[] files = dir.GetFiles("*.gstats");
			foreach (var file in files)
			{
				list.Add(file.Name.Replace(".gstats", ""));
			}
			if(list.Count == 0)
            {
				list.Add("无");
			}

			return list;
		}
		#endregion
	}
}
