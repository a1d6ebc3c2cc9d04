// PureMVC 通知名常量：值即名字本身，和各处直接写字符串的发送、监听一致；不同常量类里的同名常量是同一个通知
namespace LORVETRO
{
    /// <summary>
    /// 游戏界面（UIGame）相关通知
    /// </summary>
    public static class NotiConst
    {
        /// <summary>
        /// These are const, so their text is compiled into every caller. Changing a value means
        /// rebuilding all code that uses it, and any sender that writes the string directly must be
        /// changed as well.
        /// </summary>
        public const string CV_BUFF_ENABLE = "CV_BUFF_ENABLE";
        public const string CV_BUFF_REFRESH = "CV_BUFF_REFRESH";
        public const string CV_BUFF_REMOVE = "CV_BUFF_REMOVE";
        public const string CV_BUFF_TIMEEXTEND = "CV_BUFF_TIMEEXTEND";
        public const string CV_ENEGYCOLLECTION_DISPLAY = "CV_ENEGYCOLLECTION_DISPLAY";
        /// <summary>
        /// Also declared in ConstEvent; editing only one copy would split one notification into
        /// two.
        /// </summary>
        public const string CV_ENEGYCOLLECTION_REFRESH = "CV_ENEGYCOLLECTION_REFRESH";
        public const string CV_ETC_DISPLAY_QTECOPY = "CV_ETC_DISPLAY_QTECOPY";
        public const string CV_ETC_ENABLE = "CV_ETC_ENABLE";
        public const string CV_ETC_REFRESH_INTERACTIVE = "CV_ETC_REFRESH_INTERACTIVE";
        public const string CV_ETC_REFRESH_REFIT = "CV_ETC_REFRESH_REFIT";
        public const string CV_ETC_REFRESH_TYPE = "CV_ETC_REFRESH_TYPE";
        public const string CV_GAME_INFO = "CV_GAME_INFO";
        public const string CV_GAME_MOTION = "CV_GAME_MOTION";
        public const string CV_HERO_CD_DODGE = "CV_HERO_CD_DODGE";
        public const string CV_HERO_HP = "CV_HERO_HP";
        /// <summary>
        /// Also declared in EventDefine and ConstEvent; all three copies must keep the same text.
        /// </summary>
        public const string CV_HERO_REFIT_INIT = "CV_HERO_REFIT_INIT";
        public const string CV_HERO_REFIT_REFRESH = "CV_HERO_REFIT_REFRESH";
        public const string CV_ITEM_REFRESH = "CV_ITEM_REFRESH";
        /// <summary>
        /// CV_KE_ADD and CV_KE_REFRESH are repeated in NotificationName; keep the copies identical.
        /// </summary>
        public const string CV_KE_ADD = "CV_KE_ADD";
        public const string CV_KE_COLLECT = "CV_KE_COLLECT";
        public const string CV_KE_REFRESH = "CV_KE_REFRESH";
        public const string CV_LEVELUP = "CV_LEVELUP";
        public const string CV_MISSION_REFRESH = "CV_MISSION_REFRESH";
        public const string CV_MURMUR = "CV_MURMUR";
        public const string CV_SHILING_GAS_REFRESH = "CV_SHILING_GAS_REFRESH";
        public const string CV_SHILING_HP = "CV_SHILING_HP";
        /// <summary>
        /// Repeated in EventDefine.
        /// </summary>
        public const string CV_SHILING_REFRESHUI = "CV_SHILING_REFRESHUI";
        public const string CV_SHILING_SKILL_DISPLAY = "CV_SHILING_SKILL_DISPLAY";
        /// <summary>
        /// Repeated in StarNotificationName, as is CV_SKILL_FOCUS.
        /// </summary>
        public const string CV_SHILING_STATE = "CV_SHILING_STATE";
        public const string CV_SID_CD_DOLL = "CV_SID_CD_DOLL";
        /// <summary>
        /// This value and CV_SID_CD_SHOUHU are repeated in ConstEvent.
        /// </summary>
        public const string CV_SID_CD_JUJI = "CV_SID_CD_JUJI";
        public const string CV_SID_CD_NAILGUN = "CV_SID_CD_NAILGUN";
        public const string CV_SID_CD_QIJIAN = "CV_SID_CD_QIJIAN";
        public const string CV_SID_CD_REFITBULLET = "CV_SID_CD_REFITBULLET";
        public const string CV_SID_CD_SHOUHU = "CV_SID_CD_SHOUHU";
        public const string CV_SKILL_FOCUS = "CV_SKILL_FOCUS";
        public const string CV_SKILL_REFRESH_ALL = "CV_SKILL_REFRESH_ALL";
        public const string CV_TEAMMATE_HP = "CV_TEAMMATE_HP";
        public const string CV_TIMESTOP_CLOSE = "CV_TIMESTOP_CLOSE";
        public const string CV_TIMESTOP_END = "CV_TIMESTOP_END";
        public const string CV_TIMESTOP_HITCOUNT = "CV_TIMESTOP_HITCOUNT";
        public const string CV_TIMESTOP_HITDISPLAY = "CV_TIMESTOP_HITDISPLAY";
        public const string CV_TIMESTOP_MAX = "CV_TIMESTOP_MAX";
        public const string CV_TIMESTOP_USE = "CV_TIMESTOP_USE";
        public const string CV_TIPITEM_ADD = "CV_TIPITEM_ADD";
        public const string CV_TIPITEM_REMOVE = "CV_TIPITEM_REMOVE";
        /// <summary>
        /// Repeated in both EventDefine and Message.
        /// </summary>
        public const string CV_TIPTEXT_SHOW = "CV_TIPTEXT_SHOW";
        public const string CV_UIMASK = "CV_UIMASK";
        /// <summary>
        /// Also declared in NotifyConst, so a send through either class reaches the same listeners.
        /// </summary>
        public const string UI_GAME_INFO_DISPLAY = "UI_GAME_INFO_DISPLAY";
        public const string UI_MISSION_DISPLAY = "UI_MISSION_DISPLAY";
    }
}

namespace LORVETRO
{
    /// <summary>
    /// Boss 界面相关通知
    /// </summary>
    public static class NotifyConst
    {
        /// <summary>
        /// The four boss values appear in no other class here, so this class is their only
        /// declaration.
        /// </summary>
        public const string CV_BOSSHPDELAY_UPDATE = "CV_BOSSHPDELAY_UPDATE";
        public const string CV_BOSSHP_UPDATE = "CV_BOSSHP_UPDATE";
        public const string CV_BOSSSHIELD_RETURN = "CV_BOSSSHIELD_RETURN";
        public const string CV_BOSSSHIELD_UPDATE = "CV_BOSSSHIELD_UPDATE";
        /// <summary>
        /// Same text as NotiConst.UI_GAME_INFO_DISPLAY.
        /// </summary>
        public const string UI_GAME_INFO_DISPLAY = "UI_GAME_INFO_DISPLAY";
    }
}

namespace LORVETRO
{
    /// <summary>
    /// 刻能量通知
    /// </summary>
    public static class NotificationName
    {
        /// <summary>
        /// Both values also exist in NotiConst and must match the entries there.
        /// </summary>
        public const string CV_KE_ADD = "CV_KE_ADD";
        public const string CV_KE_REFRESH = "CV_KE_REFRESH";
    }
}

namespace LORVETRO
{
    /// <summary>
    /// 石灵状态、技能焦点通知
    /// </summary>
    public static class StarNotificationName
    {
        /// <summary>
        /// Both values also exist in NotiConst and must match the entries there.
        /// </summary>
        public const string CV_SHILING_STATE = "CV_SHILING_STATE";
        public const string CV_SKILL_FOCUS = "CV_SKILL_FOCUS";
    }
}

namespace LORVETRO
{
    /// <summary>
    /// 提示文字、改造、石灵界面通知
    /// </summary>
    public static class EventDefine
    {
        /// <summary>
        /// Every value here also exists in NotiConst; CV_TIPTEXT_SHOW is in Message as well.
        /// </summary>
        public const string CV_HERO_REFIT_INIT = "CV_HERO_REFIT_INIT";
        public const string CV_SHILING_REFRESHUI = "CV_SHILING_REFRESHUI";
        public const string CV_TIPTEXT_SHOW = "CV_TIPTEXT_SHOW";
    }
}

namespace LORVETRO
{
    /// <summary>
    /// 希德技能冷却、能量收集通知
    /// </summary>
    public static class ConstEvent
    {
        /// <summary>
        /// All four values also exist in NotiConst; CV_HERO_REFIT_INIT is in EventDefine too.
        /// </summary>
        public const string CV_ENEGYCOLLECTION_REFRESH = "CV_ENEGYCOLLECTION_REFRESH";
        public const string CV_HERO_REFIT_INIT = "CV_HERO_REFIT_INIT";
        public const string CV_SID_CD_JUJI = "CV_SID_CD_JUJI";
        public const string CV_SID_CD_SHOUHU = "CV_SID_CD_SHOUHU";
    }
}

namespace LORVETRO
{
    /// <summary>
    /// 小地图、背包、提示文字通知
    /// </summary>
    public static class Message
    {
        public const string CV_TIPTEXT_SHOW = "CV_TIPTEXT_SHOW";
        /// <summary>
        /// The bag and minimap values exist only in this class, while CV_TIPTEXT_SHOW is shared
        /// with NotiConst and EventDefine.
        /// </summary>
        public const string UI_BAG_REFRESH = "UI_BAG_REFRESH";
        public const string UI_MINIMAP_DISPLAY = "UI_MINIMAP_DISPLAY";
        public const string UI_MINIMAP_TIMEPERIOD = "UI_MINIMAP_TIMEPERIOD";
        public const string UI_MINIMAP_UPDATE = "UI_MINIMAP_UPDATE";
    }
}
