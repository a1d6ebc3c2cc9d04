/*
 * Enumerations for screen identifiers, screen layout and style options, text ids and a few small
 * UI switches. UIName and EUIText set explicit, non-contiguous numbers, and several other enums
 * pin values because their numbers serve as array indexes, offsets or integer arguments. Aliases
 * such as A_OK, 存档 and 空 share a number with another member, so value comparisons treat each pair
 * as one.
 */
namespace LORVETRO
{
    // 成员名即界面预制体/类名
    // FTHelper.IsFuntionUI 把 180-200 当作功能界面（屏蔽玩家输入、隐藏HUD）
    public enum UIName
    {
        /// <summary>
        /// Members are declared out of numeric order, but Enum.GetValues returns them sorted by
        /// value, so iteration runs 0, 1, 3, 4 ... 196 rather than in the listed order.
        /// </summary>
        None = 0,
        UIMain = 1,
        UISave = 195, // 存档与休息也是功能界面（休息界面打开存档时不恢复HUD、玩家输入等存档界面关闭再恢复）
        UISetUp = 3,
        UIGameOver = 4,
        UIInstruction = 5,
        UIAnimationSave = 6,
        UIUpdateResource = 7,
        UIGame = 10,
        UIMiniMap = 11,
        UIBoss = 12,
        UICurtain = 13,
        UIGuide = 14,
        UIGlobalTip = 15,
        UIFloatTip = 16,
        UIDialog = 194, // 对话也是功能界面（打开时屏蔽玩家输入、隐藏HUD）
        UIText = 21,
        UICustom = 22,
        UIWeather = 23,
        UIOptionSlot = 30,
        UIOptionElevator = 31,
        UIShootingGame = 32,
        UISleep = 196,
        /// <summary>
        /// UIMenu through UISecondMap take 180–193, and UIDialog, UISave and UISleep take 194–196,
        /// so all of 180–196 is used; a new member given 197–200 would land inside the
        /// function-screen range noted above.
        /// </summary>
        UIMenu = 180,
        UIRole = 181,
        UIBag = 182,
        UIMap = 183,
        UILog = 184,
        UIIllustration = 185,
        UIDeal = 186,
        UIEquipStrengthen = 187,
        UIAlchemy = 188,
        UICooking = 189,
        UIAccessoryPro = 190,
        UIAttributeReset = 191,
        UIHouseDecorate = 192,
        UISecondMap = 193
    }

    public enum UIFormMode
    {
        Fix,
        Pop,
        InScene
    }

    public enum GlobalTipType
    {
        Ok,
        YesNo
    }

    public enum HPSliderType
    {
        头顶,
        UI长条
    }

    // 文本表id（与 EUIText 共用 LocalizationService.GetText 的键，放在 2001 起）
    public enum EUIString
    {
        /// <summary>
        /// Ids run without gaps from 2001 to 2022, so the next free id in this block is 2023.
        /// </summary>
        X强化 = 2001,
        已装备X = 2002,
        已卸载X = 2003,
        获得X = 2004,
        获得X刻 = 2005,
        获得BuffX = 2006,
        零食槽位加X = 2007,
        扩展X饰品槽位 = 2008,
        X饰品槽位加Y = 2009,
        吃零食X = 2010,
        年龄X = 2011,
        种族X = 2012,
        身高X = 2013,
        身份X = 2014,
        委托人X = 2015,
        事件进展X = 2016,
        前往X = 2017,
        技能点不足X = 2018,
        血量上限加X攻击力加Y = 2019,
        丢失X金币 = 2020,
        死于X攻击 = 2021,
        X进入第二阶段 = 2022
    }

    // UIListFrame 按 (int)frameStyle == 0 区分金色的滚动偏移
    public enum EFrameStyle
    {
        /// <summary>
        /// 金色 is 0, so a default-initialized EFrameStyle is the style singled out by the check
        /// described above.
        /// </summary>
        金色 = 0,
        银色 = 1,
        相对凹陷 = 2,
        高亮 = 3
    }

    // 以整数传给 UIDescribe.Init
    public enum EDescribeBgStyle
    {
        角 = 0,
        针 = 1
    }

    // A_OK 即 A确认B取消，B_OK 即 B确认A取消（按键设置与界面图标两处用法）
    // 名称文本 EUIText.按下ESC键键盘 + 值
    public enum EConfirmStyle
    {
        A确认B取消 = 0,
        /// <summary>
        /// A_OK and B_OK are extra names for 0 and 1; ToString may return either name of a pair,
        /// while the numeric offset noted above gives the same text for both.
        /// </summary>
        A_OK = A确认B取消,
        B确认A取消 = 1,
        B_OK = B确认A取消
    }

    // 按钮贴图数组的下标，0 为普通按钮
    public enum EButtonStyle
    {
        绿色 = 1,
        Tab = 2
    }

    public enum EHandlerIcon
    {
        None,
        A,
        B
    }

    public enum EScrollMode
    {
        AutoCenter,
        Top,
        Bottom
    }

    public enum EInteractiveSwitchType
    {
        严格,
        宽松
    }

    // 遮罩贴图数组的下标，Length 在最后
    public enum EMaskTyple
    {
        受伤 = 0,
        血量低 = 1,
        倒计时 = 2,
        /// <summary>
        /// Length is 3, one past the last real index 2; a new mask type needs the next index and
        /// Length moved up by one so that Length still equals the number of types.
        /// </summary>
        Length = 3
    }

    // 存档 与 保存 相同（UISave 只判断 保存/读档）
    public enum ESaveUIMode
    {
        读档 = 0,
        保存 = 1,
        存档 = 保存
    }

    // 演出数据的 textShowType 直接赋给 TextParam.wordShowType（EWordShowType 是它的别名）
    public enum ETextShowType
    {
        Box = 0,
        全部显示 = 1
    }

    // EWordCloseType 是它的别名
    public enum ETextCloseType
    {
        AutoType = 0
    }

    // 以整数传给 TextInfo
    public enum ETextType
    {
        正常 = 0
    }

    // 0 为横排
    public enum ELabelArrange
    {
        竖排 = 1
    }

    // 值即 UILabel.Effect（DialogOperation 强转）
    public enum ELabelEffect
    {
    }

    public enum EFontType
    {
        UI,
        Dialog
    }

    public enum EOPType
    {
        托莉互动,
        长按关闭
    }

    // 0 为普通互动图标
    public enum EInteractiveIconType
    {
        小表情 = 1
    }

    // 遮罩动画状态机参数 state 的整数值，0 为空闲
    public enum MotionMask
    {
        淡入 = 1,
        淡出 = 2,
        显示 = 3
    }

    // 文本表id（LocalizationService.GetText 的键）
    // 按偏移取用的段里不放其它成员：160+EGlobalMap(161-162)，162+EMiniMap(163-199)，势力0-势力id(200-203)，人类+种族(211-214)
    // 简体中文+ELanguageName(220-226)，按下ESC键键盘+EConfirmStyle(230-231)，第一章_模糊世界中的人们+EChapter(239-249，第一章为 240)
    // 300+EToriState(300-307)，369+ESavetype(369-370)，1000+EGameGuide(1000-1014)
    // 空 即 None
    public enum EUIText
    {
        /// <summary>
        /// Values 0–128 are contiguous; beyond that only block starts are named, e.g. 简体中文 220 plus
        /// ELanguageName.日语 2 gives text id 222, and 1000 plus EGameGuide.试玩打开教程 14 gives 1014,
        /// values that cast back to EUIText as unnamed numbers.
        /// </summary>
        None = 0,
        空 = None,
        操作提示 = 1,
        操作确认 = 2,
        确认键 = 3,
        取消键 = 4,
        取消 = 5,
        关闭 = 6,
        系统 = 7,
        系统提示 = 8,
        失败 = 9,
        未知 = 10,
        无 = 11,
        未开放 = 12,
        金币 = 13,
        经验 = 14,
        等级 = 15,
        升级经验 = 16,
        攻击力 = 17,
        韧性 = 18,
        灵巧 = 19,
        暴击率 = 20,
        回避率 = 21,
        减伤 = 22,
        戏剧属性 = 23,
        剩余属性点 = 24,
        剩余技能点 = 25,
        角色 = 26,
        少女 = 27,
        托莉头像标题 = 28,
        托莉明怀头像标题 = 29,
        刻之技艺 = 30,
        零食 = 31,
        饰品 = 32,
        口袋 = 33,
        基础武器 = 34,
        改装武器 = 35,
        已装备 = 36,
        穿戴 = 37,
        卸载 = 38,
        装配 = 39,
        强化 = 40,
        强化改装 = 41,
        提升 = 42,
        是否重置强化路线 = 43,
        是否重置技能点 = 44,
        是否确定更改 = 45,
        属性洗点开启 = 46,
        战斗力提升 = 47,
        体力已满 = 48,
        刻槽已满 = 49,
        背包 = 50,
        使用物品 = 51,
        获得物品 = 52,
        获取道具 = 53,
        失去道具 = 54,
        可选物品 = 55,
        鬼火 = 56,
        交易 = 57,
        交易额 = 58,
        是否确定交易 = 59,
        购买 = 60,
        出售 = 61,
        炼金 = 62,
        烹饪 = 63,
        家居装饰 = 64,
        选择风格 = 65,
        饰品刻纹 = 66,
        共鸣纹 = 67,
        属性纹 = 68,
        纹路共鸣 = 69,
        尚无共鸣纹路 = 70,
        是否铸刻纹路 = 71,
        请选择纹路槽 = 72,
        地图 = 73,
        日志 = 74,
        进行中 = 75,
        已完成 = 76,
        主线 = 77,
        标记任务 = 78,
        取消标记 = 79,
        图鉴 = 80,
        解锁新教程 = 81,
        解锁新图鉴 = 82,
        历史记录 = 83,
        自动播放中 = 84,
        点击自动播放 = 85,
        选择结局 = 86,
        长按关闭 = 87,
        开启时停 = 88,
        睡觉 = 89,
        存档睡觉标题 = 90,
        存档睡觉2 = 91,
        存档睡觉3 = 92,
        保存游戏 = 93,
        读取游戏 = 94,
        是否覆盖存档 = 95,
        是否保存存档 = 96,
        是否读取存档 = 97,
        是否返回首页 = 98,
        是否退出游戏 = 99,
        战斗结果 = 100,
        UI小游戏结束赢 = 101,
        UI小游戏结束输 = 102,
        试玩提示 = 103,
        试玩介绍 = 104,
        试玩结束 = 105,
        白天 = 106,
        夜晚 = 107,
        全屏模式 = 108,
        窗口模式 = 109,
        无边框窗口模式 = 110,
        手柄普攻 = 111,
        手柄换目标 = 112,
        手柄交互 = 113,
        手柄闪避 = 114,
        手柄时停 = 115,
        手柄托莉互动 = 116,
        键盘交互 = 117,
        键盘闪避 = 118,
        键盘时停 = 119,
        键盘托莉互动 = 120,
        键盘换目标 = 121,
        道具5键鼠手柄 = 122,
        托莉行动状态1 = 123,
        托莉行动状态2 = 124,
        托莉行动状态3 = 125,
        托莉行动状态4 = 126,
        托莉行动状态5 = 127,
        返回首页 = 128, // UIGameOver 的 homeBtn
        /// <summary>
        /// 势力0 is 203 and 人类 210; ids between 129 and 202 carry no name here and are reached only
        /// through offsets.
        /// </summary>
        势力0 = 203,
        人类 = 210,
        简体中文 = 220,
        按下ESC键键盘 = 230,
        第一章_模糊世界中的人们 = 239,
        /// <summary>
        /// 章_试玩 is 250, one past the 239–249 block that 239 plus EChapter values reach (试玩 10 gives
        /// 249), so the two do not collide.
        /// </summary>
        章_试玩 = 250
    }
}
