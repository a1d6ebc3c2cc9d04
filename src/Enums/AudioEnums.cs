/*
 * Declares audio enums. The EAudioId, EAudioEventId, EAudio, AudioSFX and uClipId members hold
 * audio table ids as their values, so an int cast turns a member into a row id. Across these five
 * enums no two shown members share a value: 0-14, 41-49, 51, 54, 320-321, 601-633 and 701-704.
 */
namespace LORVETRO
{
    /// <summary>
    /// Members have no explicit values, so they count from 0 in declaration order. Reordering them
    /// changes the numbers they stand for.
    /// </summary>
    public enum EAudioType
    {
        音效,
        背景音,
        配音,
        环境音
    }

    public enum EAudioFade
    {
        淡入,
        淡出
    }

    /// <summary>
    /// Implicit values run from 0 to 3, with Normal as the default.
    /// </summary>
    public enum AudioStatus
    {
        Normal,
        In,
        Out,
        Invalid
    }

    // 声音表id（背景音乐 2-14，环境音 41-49，音效 601 起）
    // 避开代码里直接写的声音id：1、16、19、32、33（背景音乐）与 101-596 之间的音效
    public enum EAudioId
    {
        /// <summary>
        /// Because None is 0, an unset EAudioId field reads as None.
        /// </summary>
        None = 0,
        聚集地 = 2,
        城镇白天 = 3,
        城镇夜晚 = 4,
        酒馆 = 5,
        探索 = 6,
        海岛白天 = 7,
        处决前 = 8,
        战斗进行中 = 9,
        下水道普通战斗 = 10,
        陆珊瑚战斗 = 11,
        通用Boss战 = 12,
        蝠鲼Boss = 13,
        最终Boss = 14,
        码头夜晚 = 41,
        城镇广场夜晚 = 42,
        户外夜晚 = 43,
        工坊 = 44,
        星陨桥 = 45,
        酒吧一楼 = 46,
        酒吧二楼 = 47,
        Boss关卡巨鼠 = 48,
        Boss关卡巨鼠1 = 49,
        互动工坊门 = 601,
        互动鬣狗工会门 = 602,
        互动铁条门 = 603,
        互动铁片门 = 604,
        互动巨鼠门 = 605,
        打开宝箱 = 606,
        互动矿石 = 607,
        互动植物 = 608,
        StopTimeOpen = 611,
        ClashingMetal = 612,
        落雷 = 613,
        螺旋石爆炸 = 614,
        史莱姆被攻击 = 615,
        毒史莱姆被攻击 = 616,
        史莱姆_技能1 = 617,
        毒莱姆_技能1 = 618,
        木盾走私犯_技能1 = 619,
        盾男正面防御音效 = 620,
        走私犯_技能3声 = 621,
        总督卫士7_技能1出枪音效 = 622,
        Smuggle_1_1 = 623,
        Smuggle_2_1 = 624,
        Smuggle_3_4 = 625,
        SmuggleShield_55 = 626,
        Robert_W1_1 = 627,
        Robert_W1_2 = 628,
        Robert_W1_3 = 629,
        Robert_W2_1 = 630,
        Robert_W2_3 = 631,
        Sohei_1_1 = 632,
        Sohei_2_1 = 633
    }

    // 声音表id
    public enum EAudioEventId
    {
        UI_GUIDE_KNOWLEDGE = 701,
        时停可看时间开始_内 = 702,
        收集快照_时停结束恢复 = 703
    }

    // 声音表id
    public enum EAudio
    {
        自爆精灵爆炸 = 704
    }

    // 声音表id（菜单音效段 296-321）
    public enum AudioSFX
    {
        /// <summary>
        /// Both values lie inside the 296-321 menu range.
        /// </summary>
        SYSTEM_COMMON_MENU_CLINK = 320,
        SYSTEM_COMMON_MENU_WINDOW_CLOSE = 321
    }

    // 声音表id：钉枪随机取 51-53
    public enum uClipId
    {
        /// <summary>
        /// Each value equals the numeric suffix of its name.
        /// </summary>
        o_sid_huoqiang_051 = 51,
        o_sid_huoqiang_054 = 54
    }
}
