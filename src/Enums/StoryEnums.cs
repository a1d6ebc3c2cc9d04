/*
 * Enumerations for story event categories, the operations within each category, flow and mission
 * conditions, chapters, tutorials, achievements and many small option sets. Most members take
 * implicit values counted from 0 in declaration order. Some enums pin explicit numbers, leave
 * gaps, or leave 0 without a name so that a default-initialized value is the unnamed default case.
 * A few give two or three names to one number; those names compare equal, and ToString on that
 * number may return any of them.
 */
namespace LORVETRO
{
    /// <summary>
    /// None is 0, so a default-initialized MyEventType is None, and 相机 through 导演 run 1 to 8;
    /// inserting a member shifts the number of every member after it.
    /// </summary>
    public enum MyEventType
    {
        None,
        相机,
        角色,
        文字,
        场景,
        UI,
        系统,
        音频,
        导演
    }

    public enum ECameraOperation
    {
        屏幕遮罩,
        移动到位置,
        移动到角色,
        移动一段距离,
        匀速移动,
        跟随角色,
        视野,
        镜头尺寸缩放,
        镜头特效
    }

    /// <summary>
    /// Values follow declaration order, so 移动到位置 here is 15 while the same name in ECameraOperation
    /// is 1; same-named members of different enums do not share numbers, so a cast between them
    /// does not map name to name.
    /// </summary>
    public enum EActorOperation
    {
        创建角色,
        创建互动角色,
        角色销毁,
        角色控制,
        角色变身,
        释放技能,
        角色动画,
        动画控制,
        角色状态,
        角色跟随,
        角色显示,
        角色缩放,
        角色朝向,
        角色碰撞,
        角色无敌,
        移动到位置,
        移动到角色,
        移动一段距离,
        小表情,
        木头人,
        Boss血条
    }

    public enum EDialogOperation
    {
        对白,
        屏幕文字
    }

    public enum EUIOperation
    {
        打开关闭UI,
        显示隐藏UI,
        图片,
        动画,
        QTE,
        首页背景
    }

    public enum ESystemOperation
    {
        进入下一章,
        时停,
        开放时停技能,
        获得物品,
        设置天气时段,
        播放演出,
        怪物全部死亡,
        获得成就
    }

    public enum EMapOperation
    {
        创建场景,
        销毁场景,
        保存场景,
        复原场景,
        场景动画,
        刷新场景阻挡物,
        设置加载完成
    }

    public enum EFlowCondition
    {
        怪物全部死亡,
        完成任务,
        拥有物品,
        时间,
        所在场景,
        好感度,
        小游戏,
        允许门互动,
        允许离开关卡5,
        托莉可以离开,
        托莉需召回,
        离开剧情战斗,
        米斯特战斗,
        及时进入Boss关卡下水道,
        第一次进入生活区,
        第一次进入副本,
        第一次进入工坊,
        第一次从工坊二楼下楼,
        第一次从鬣狗公会下楼,
        第一次进入Boss关卡下水道,
        第一次进入Boss关卡鼠洞
    }

    /// <summary>
    /// None takes 0, so the real conditions run from NPC对话 = 1 to 版本条件 = 15.
    /// </summary>
    public enum EMissionCondition
    {
        None,
        NPC对话,
        拥有物品,
        持有金钱,
        强化武器,
        等级升级,
        击杀全部怪物,
        击杀某个怪物,
        进入地图,
        离开地图,
        当前地图,
        当前时间,
        时间切换,
        引导开启,
        碰撞物件离开,
        版本条件
    }

    // 0 为并行
    public enum EMissionConditionType
    {
        /// <summary>
        /// default(EMissionConditionType) is 0, which has no member name, so ToString gives "0" and
        /// Enum.IsDefined returns false for it.
        /// </summary>
        串行 = 1
    }

    public enum EMissionType
    {
        主线,
        支线,
        互动
    }

    public enum EMissionReward
    {
        物品,
        经验,
        金钱,
        属性,
        Hp
    }

    // 自语条件表 triggerIn 存的是这个数值（DialogueMgr.HitMurmurCondition）
    // 未知 即 None（TaskPreResult 未设自语），ETaskPreResultMurmurType 是它的别名
    public enum EMurmurOpenType
    {
        None = 0,
        /// <summary>
        /// A second name for 0; value comparisons treat 未知 and None as the same, while ToString on
        /// 0 may return either name.
        /// </summary>
        未知 = None,
        获得道具 = 1,
        互动资源 = 2,
        破坏资源 = 3,
        怪物创建 = 4,
        怪物使用技能 = 5,
        靠近角色触发朝向 = 6,
        与角色对话离开 = 7,
        任务1000触发后 = 8,
        任务完成后靠近角色 = 9,
        房间里有怪物导致无法使用功能 = 10,
        与上锁的门互动 = 11,
        与需要完成任务的门互动 = 12,
        出入口关闭 = 13,
        交易不购买吃的 = 14,
        交易不购买物品 = 15,
        序章离开武器工坊后触发 = 16,
        序章从练功场下来后靠进比陶 = 17,
        鬣狗公会一楼希德上楼触发 = 18,
        凯夏入场进入玩家镜头 = 19,
        禁止进入沼泽 = 20,
        禁止羚羊街进入羚羊大厅 = 21,
        瑟加Boss房上锁 = 22,
        托莉血量低害怕 = 23,
        托莉感知沼泽毒气 = 24,
        托莉切换攻击目标 = 25,
        托莉呼巴掌 = 26,
        托莉打死怪物 = 27,
        托莉抱头时和门互动 = 28,
        托莉离开时和门互动 = 29,
        托莉见蛇害怕 = 30,
        托莉被雇佣剑客乾坤一掷命中 = 31,
        飞贼偷窃成功 = 32,
        巨鼠使用砸地 = 33,
        大蝠鲼声波攻击 = 34,
        蝠鲼人形释放金刚护体 = 35,
        比陶释放陷阱 = 36,
        雇佣剑客进入大招蓄力 = 37,
        雇佣剑客招架成功 = 38,
        奇恩锁链攻击 = 39,
        罗贝尔开始进入防御 = 40,
        被哈德温击中 = 41
    }

    // 章节号：flowChapter/missionChapter + 值，SceneProxy 依次载入 0..当前章 的任务，CheckChapter 中 9 为演出测试
    // 试玩另用 flowTrial
    public enum EChapter
    {
        /// <summary>
        /// Values jump from 3 to 8, so casting 4 through 7 yields unnamed values for which
        /// Enum.IsDefined is false.
        /// </summary>
        序章 = 0,
        第一章 = 1,
        第二章 = 2,
        第三章 = 3,
        第八章 = 8,
        测试 = 9,
        试玩 = 10
    }

    // 教程id（OpenData.guideOpenList 存 int）
    // UIGuideInfo 只列出 <= 挑战guide 的教程，名称文本 EUIText 1000 + 值
    public enum EGameGuide
    {
        未知 = 0,
        移动交互 = 1,
        时停 = 2,
        托莉行动状态 = 3,
        托莉风格 = 4,
        道具 = 5,
        狙击 = 6,
        饰品 = 7,
        升级 = 8,
        强化 = 9,
        炼金 = 10,
        料理 = 11,
        零食 = 12,
        挑战guide = 13,
        试玩打开教程 = 14
    }

    // 成就表id，也是 Steam 成就名（table.id.ToString()）
    // SystemSave.OpenAllAchievement 以 42 判断“收集所有奖杯”
    // 无 与 None 相同
    public enum EAchievement
    {
        None = 0,
        无 = None,
        击败剑客 = 1,
        第二次击败剑客 = 2,
        击败罗贝尔 = 3,
        第二次击败罗贝尔 = 4,
        击败比陶 = 5,
        击败哈德温 = 6,
        击败奇恩 = 7,
        击败宗海 = 8,
        击败蝠鲼 = 9,
        击败总督 = 10,
        获得猎枪 = 11,
        获得娃娃 = 12,
        获得气动改装 = 13,
        获得守护之誓 = 14,
        获得浮叶风格 = 15,
        第一次收集赤藓矿 = 16,
        第一次收集托莉发现的物品 = 17,
        第一次强化 = 18,
        第一次把武器强化到顶级 = 19,
        所有武器强化到顶级 = 20,
        第一次炼金 = 21,
        第一次料理 = 22,
        收集所有食谱 = 23,
        获得至少三个饰品 = 24,
        凑齐一种饰品纹路套装 = 25,
        第一次扩展饰品槽 = 26,
        希德低血发动一次时停 = 27,
        一次时停中击败3个敌人 = 28,
        时停中总共击败100个敌人 = 29,
        托莉低血手动休息一次 = 30,
        托莉满级一项能力 = 31,
        打破30个箱子 = 32,
        原地转圈圈 = 33,
        /// <summary>
        /// Members run 1 to 33 and then jump to 42, leaving 34 through 41 unnamed; giving a new
        /// member the value 42 would create a second name for it.
        /// </summary>
        收集所有奖杯 = 42
    }

    // 表里 timePeriod 为 0 表示不限（DialogueMgr），1 白天，2 夜晚
    public enum ETimePeriod
    {
        None = 0,
        无 = None,
        /// <summary>
        /// Three names share 0 and any of them matches a zero value; 错误 = 3 lies outside the 0–2
        /// range described above.
        /// </summary>
        默认 = None,
        白天 = 1,
        夜晚 = 2,
        错误 = 3
    }

    public enum EPlayerEvent
    {
        按键点击,
        碰撞开始,
        碰撞离开
    }

    // 0 为永久（RemoveLifeTask 只移除对应范围的任务）
    public enum EPlayerEvtLifeRange
    {
        当前场景 = 1,
        当前时间点 = 2
    }

    public enum ETaskType
    {
    }

    public enum EOperator
    {
        等于,
        大于,
        小于,
        大于等于,
        小于等于
    }

    public enum EControl
    {
        开启,
        暂停,
        继续
    }

    // 0 为不改变背景音乐锁定
    public enum ELockType
    {
        锁定 = 1,
        解锁 = 2
    }

    public enum EVaryOperation
    {
        增加,
        删除
    }

    public enum EMoveMode
    {
        瞬时,
        同步
    }

    public enum EMoveType
    {
        跑步,
        走路
    }

    public enum EOnOff
    {
        /// <summary>
        /// 关闭 is 0, so a default-initialized EOnOff reads as off, and 开启 is 1.
        /// </summary>
        关闭,
        开启
    }

    public enum EDisplay
    {
        无,
        显示,
        隐藏
    }

    public enum ECameraMoveType
    {
        None,
        Move
    }

    public enum ECameraEffect
    {
        /// <summary>
        /// Earthquake is 0 and Waterdrop is 21 with no gaps between, so a cast outside 0–21 yields
        /// an unnamed value.
        /// </summary>
        Earthquake,
        Atmosphere_rain,
        Blood,
        Blood_hit,
        Blur_bloom,
        Blur_blurry,
        Blur_movie,
        Blur_noise,
        Blur_steam,
        Blurhole,
        Broken_screen,
        Classic,
        Drawing_cellshading,
        FX_glitch1,
        FX_spot,
        Film_grain,
        Glow_glow_color,
        Newglitch3,
        Tv_50s,
        Tv_80s,
        Tv_chromatical,
        Waterdrop
    }

    public enum EQTEType
    {
        时停开始
    }

    public enum BubbleDialogType
    {
        叙述
    }

    public enum EMiniGameType
    {
        狙击
    }

    // 0 为不限版本
    public enum EVersion
    {
        Trial = 1
    }

    public enum EInstructionType
    {
        跳过,
        通关
    }

    public enum EDialogType
    {
        对话,
        对话选项
    }

    // 0 为不遮挡
    public enum ECoverType
    {
        遮住立绘 = 1,
        遮住对话 = 2
    }

    // 0 为直接显示
    public enum EPicShowType
    {
        淡入 = 1
    }

    // 0 为直接关闭
    public enum EPicCloseType
    {
        淡出 = 1
    }

    public enum EUIFunction
    {
        显示幕布,
        隐藏幕布,
        大蝠鲼眼睛
    }
}
