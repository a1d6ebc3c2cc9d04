/*
 * Holds the game's global state as static fields that any code can read or overwrite: publish and
 * platform flags, input device state, runtime and debug switches, map and camera constants, and
 * combat and UI tuning values. Most values are plain defaults. A few are derived once during
 * static initialization, which runs this file's field initializers from top to bottom. That is why
 * mapSortOrder can use the mapZ declared above it, and why the layer masks are built through
 * LayerMaskOf from layer names at that moment. gameStarted and fullScreenSize are instead
 * recomputed on every read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 全局配置：发布设置、平台与输入状态、运行时开关、常量与配置数据
    /// </summary>
    public static partial class FTConfig
    {
        #region 发布与平台
        // 发布设置（FTMain.Awake早于Init就要读取）
        public static SetupConfig setupConfig = LoadSetupConfig();

        // 移动端（触屏）
        public static bool MobileMode = false;
        // 掌机模式（大字体、手柄界面）
        public static bool HandheldMode = false;
        // Steam版
        public static bool AllowSteam = true;
        // 运行在Steam Deck上（SaveService启动时检测）
        public static bool isSteamDeck = false;
        // 试玩版
        public static bool IsDemo = false;
        // 测试功能（测试存档、测试演出、统计、控制台）
        public static bool EnableTest = false;
        public static int FrameRate = 60;
        #endregion

        #region 输入
        // 正在使用手柄
        public static bool handlerActive = false;
        // 正在使用键鼠
        public static bool kbMouseActive = true;
        // 手柄与键鼠切换时通知界面刷新按键图标
        public static Action onHandlerChanged;
        public static bool easyTouchShow = false;

        public static float JoystickThreashold = 0.5f;
        public static float CrossThreashold = 0.5f;
        public static float TriggerThreashold = 0.5f;
        // 右摇杆滚动描述文本的速度
        public static float RightStickScroll = 0.05f;
        // 离开交互的点击
        public static bool leavingClick = false;
        #endregion

        #region 运行状态
        public static ERunningMode runningMode = ERunningMode.正常运行;
        public static bool isNewGame = false;
        public static bool IsPlayerControllable = false;
        public static bool IsMovieRunning = false;
        public static bool IsInReadingDialog = false;
        public static bool stopTimeFlag = false;
        public static bool cameraLock = false;
        public static bool cameraTimeStopLock = false;
        // 小剧场（不加载NPC）
        public static bool isLittleTheater = false;
        public static bool allowThunderCloud = false;
        public static bool elevatorActive = false;
        // 托莉对话提示中
        public static bool chatSign = false;
        // 一次时停中击败的敌人数
        public static int enemyDeadCountOneTimeStop = 0;
        public static bool showFightingTip = true;
        public static bool generatingCellBlock = false;
        public static int currentTowerLevel = 1;
        /// <summary>
        /// elevatorTo and elevatorFrom stay null until something assigns them.
        /// </summary>
        public static ElevatorTable elevatorTo;
        public static ElevatorTable elevatorFrom;
        // 调试传送的目标门
        public static int doorTo;
        public static string flowFileName = "flowOverture";
        public static string missionFileName = "missionOverture";

        // 已进入游戏场景（淡入淡出用地图颜色）
        public static bool gameStarted
        {
            get
            {
                // Evaluated on every access rather than stored, so it turns false again as soon as
                // GameFacade.Get() returns null.
                return GameFacade.Get() != null;
            }
        }
        #endregion

        #region 调试
        /// <summary>
        /// All debug switches below start off.
        /// </summary>
        public static bool showDebug = false;
        public static bool logDebug = false;
        public static bool heroUndead = false;
        public static bool forbiddenAI = false;
        // 显示攻击范围等辅助图形
        public static bool chartEnable = false;
        public static bool pathEnable = false;
        // 数据文件按DataFileTable映射的路径读取
        public static bool useDataFile = false;
        public static List<string> logNpcPosVary = new List<string>();
        #endregion

        #region 地图与镜头
        // 地图所在的z（镜头在0），Map按地图改为13/14/15
        public static float mapZ = 13f;
        /// <summary>
        /// Computed once at type initialization from the mapZ above it, so 13 × -100 gives -1300;
        /// later changes to mapZ do not update this value.
        /// </summary>
        public static int mapSortOrder = (int)(mapZ * -100);
        public static int roleSortOrderOffset = 100;
        /// <summary>
        /// Matches the half-height noted for cameraDeg below: tan(40° / 2) × 13 ≈ 4.73, which is
        /// close to 4.75.
        /// </summary>
        public static float cameraSize = 4.75f;
        public static float cameraSizeOffset = 0f;
        // 镜头视角：mapZ为13时半高4.75
        public static float cameraDeg = 40f;
        public static float miniCameraZ = 0f;
        /// <summary>
        /// 16 / 9 ≈ 1.778, the same ratio as screenFullW / screenFullH (1920 / 1080).
        /// </summary>
        public static float screenRatioStandard = 16f / 9f;
        // 地面椭圆的长宽比（贴图和碰撞）
        public static float ovalLWTextureRatio = 2f;
        public static float ovalLWColliderRatio = 2f;
        // 范围半径到特效缩放
        public static float range2spiteRatio = 2f;
        public static float missionMiniIconScale = 1.5f;

        /// <summary>
        /// Array fields are shared instances, so editing an element changes it for every user of
        /// that field.
        /// </summary>
        public static string[] blockTagMap = { "Map" };
        public static string[] blockTagMapAI = { "Map", FTString.Tag_Door };
        public static string[] blockTagRole = { FTString.Tag_Player, FTString.Tag_Enemy, "NPC" };
        public static string[] blockTagAll = { "Map", FTString.Tag_Player, FTString.Tag_Enemy, "NPC" };
        // 这些标签的触发器也算阻挡
        public static string[] triggerTagIgnore = { "Stair" };

        /// <summary>
        /// Masks are resolved once when the class initializes, and a layer name that does not exist
        /// in the project contributes no bit.
        /// </summary>
        public static int hitLayerRole = LayerMaskOf("Default", "Player");
        public static int hitLayerMap = LayerMaskOf("Default", "Map");
        public static int hitLayerRoleMap = LayerMaskOf("Default", "Player", "Map");
        public static int hitLayeUI = LayerMaskOf("UI");
        #endregion

        #region 战斗与角色
        public static float heroHpLow = 0.3f;
        public static float toriHpLevelYellow = 0.5f;
        // 处决伤害占最大血量的比例
        public static float chuXingRate = 1f;
        public static float attackRicochetDistance = 1f;
        public static float attackBuffDistance = 2f;
        public static float ItemCollectRange = 1.5f;
        public static int maxSnackSlot = 6;
        public static int maxOrnamentSlot = 5;
        public static Color qiDongColor = new Color(0.35f, 0.85f, 1f, 1f);

        // ERoleState的区段：1-50通用状态，51-80通用技能，81-200物理攻击等，201-300时灵主动技能，301-400时灵被动技能
        public static int commonStateEnd = 50;
        /// <summary>
        /// Each start value equals the end of the band before it (50, 200), so a band begins at
        /// start + 1, as in the 51-80 and 201-300 ranges listed above.
        /// </summary>
        public static int commonSkillStart = 50;
        public static int commonSkillPassiveEnd = 80;
        public static int roleSkillStart = 200;
        public static int roleSkillActiveEnd = 300;
        public static int roleSkillPassiveEnd = 400;
        #endregion

        #region 任务
        public static int flowIdRang = 100;
        public static int flowGroupIdRang = 1000;
        public static int missionIdRang = 100;
        public static int missionGroupIdRang = 1000;
        // 主城自动存档间隔（秒）
        public static float saveTime = 300f;
        #endregion

        #region 界面
        /// <summary>
        /// 1920 × 1080 is the 16:9 reference size; fullScreenSize below reports the real monitor
        /// resolution instead.
        /// </summary>
        public static int screenFullW = 1920;
        public static int screenFullH = 1080;
        public static float steamDeckScale = 1.25f;
        public static float handheldScale = 1.5f;
        public static float uiFocusScale = 1.1f;
        public static float tabFocusScale = 1.05f;
        public static float uiFocusAlpha = 1f;
        public static float uiScaleTime = 0.15f;
        // 英文文本显示和停留更快
        public static float englishStyleRate = 2f;

        public static Color uiLabelNormalColor = Color.white;
        /// <summary>
        /// Focused labels and focused icons use the same gold tint, (1, 0.84, 0.4).
        /// </summary>
        public static Color uiLabelFocusColor = new Color(1f, 0.84f, 0.4f, 1f);
        public static Color uiIconNormalColor = Color.white;
        public static Color uiIconFocusColor = new Color(1f, 0.84f, 0.4f, 1f);
        public static Color uiPickOnColor = new Color(0.96f, 0.78f, 0.35f, 1f);
        public static Color uiDisableColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static Color uiDesktopNormalColor = new Color(0.93f, 0.89f, 0.8f, 1f);
        public static Color uiDesktopDisableColor = new Color(0.45f, 0.43f, 0.4f, 1f);
        public static Color uiDesktopSilverColor = new Color(0.75f, 0.77f, 0.8f, 1f);
        public static Color uiDesktopPickOnColor = new Color(0.9f, 0.72f, 0.35f, 1f);
        public static Color uiDialogColor = new Color(0.2f, 0.16f, 0.12f, 1f);

        // 全屏分辨率：显示器分辨率
        public static int[] fullScreenSize
        {
            get
            {
                // Allocates a new two-element array, width then height, on every read;
                // Screen.currentResolution is the display's current mode, not the window size.
                return new int[] { Screen.currentResolution.width, Screen.currentResolution.height };
            }
        }
        #endregion

        /// <summary>
        /// Builds a layer bit mask by OR-ing one bit per named layer; with no names, or none that
        /// exist, it returns 0.
        /// </summary>
        private static int LayerMaskOf(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                int layer = LayerMask.NameToLayer(layerName);
                // NameToLayer returns -1 for an unknown name, and in C# 1 << -1 would set bit 31
                // because the shift count is masked, so such names are skipped.
                if (layer >= 0)
                {
                    // Example: Default is layer 0, so Default alone gives 1 << 0 = 1, and adding a
                    // layer numbered 8 would make 1 | 256 = 257.
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
