/*
 * Declares character-related enums. EPlayerId, ENpcId, EEnemyId, EWildlifeId, EPropId and the
 * small id enums after them share one numeric id space split into ranges, so a bare int can be
 * classified by range. The later enums hold expressions, postures, directions, AI states and
 * attributes, whose numbers are stored in tables or animator parameters. Several enums give one
 * value two names. After a cast these aliases compare equal.
 */
namespace LORVETRO
{
    // 角色id（FTHelper：玩家 1-99，英雄 1-40 且 2 为托莉，队友 41-50，时灵 2 与 51-80）
    // 红莲(2)与浮叶(51)是托莉的两种风格，FuYeKnife.CharacterId 为 98
    public enum EPlayerId
    {
        None = 0,
        希德 = 1,
        红莲 = 2,
        /// <summary>
        /// 时灵 and 红莲 share the value 2. Enum.ToString on 2 may return either name, so compare these
        /// by value, not by name.
        /// </summary>
        时灵 = 红莲,
        凯夏 = 3,
        莉斯 = 4,
        // 队友：TeammateMiSiTe 与 TeammateSega（SaveData.OpenCharacter 与 AIBehaviour 的 49、50）
        米斯特 = 49,
        瑟加 = 50,
        浮叶 = 51,
        凯亚斯 = 52,
        /// <summary>
        /// 98 is inside the player range 1-99 but outside the hero, teammate and 时灵 sub-ranges.
        /// </summary>
        浮叶刀偶 = 98
    }

    // 角色id = 交易表id（NPC 100-499）
    // 代码里的字面量：凯夏102、黑市商人104、米斯特106、比斯特109、玛雅117、凡妮莎127、蔬果/生鲜/香料商贩133-135、流浪商人166、羚羊商人170（FTHelper.IsBusiness、UIGameDebug）
    public enum ENpcId
    {
        /// <summary>
        /// These values double as trade table ids, so renumbering a member also changes which trade
        /// row it points at.
        /// </summary>
        凯夏 = 102,
        黑市商人 = 104,
        米斯特 = 106,
        比斯特 = 109,
        瑟加 = 110,
        伊露 = 111,
        德尼 = 112,
        比尔格 = 113,
        比陶 = 114,
        罗贝尔 = 115,
        莉斯 = 116,
        玛雅 = 117,
        伊亚 = 118,
        佩可 = 119,
        劳尔 = 120,
        老头 = 121,
        妇人 = 122,
        富人男 = 123,
        富人女 = 124,
        饰品店老板 = 125,
        哈德温 = 126,
        凡妮莎 = 127,
        宗海 = 128,
        布道者 = 129,
        奥斯卡尔 = 130,
        裘德 = 131,
        雉 = 132,
        蔬果商贩 = 133,
        生鲜商贩 = 134,
        香料商贩 = 135,
        妇女女儿 = 136,
        贝雷特 = 137,
        小女孩 = 138,
        小男孩 = 139,
        莉塔 = 140,
        小贩 = 141,
        迪斯腾德 = 142,
        奇恩 = 143,
        面具总督 = 144,
        厄休拉 = 145,
        因图亚桑 = 146,
        诗人 = 147,
        总督 = 148,
        肖特 = 149,
        酒鬼 = 150,
        水晶街少年 = 151,
        水晶街少女 = 152,
        猪人 = 153,
        流浪者汉斯 = 154,
        迪姆 = 155,
        流浪商人 = 166,
        羚羊商人 = 170,
        混混导玩_1 = 201,
        混混导玩_2 = 202,
        混混导玩_3 = 203,
        羚羊导玩_1 = 204,
        羚羊导玩_2 = 205,
        羚羊_11 = 211,
        羚羊_17 = 217,
        走私犯_1 = 221,
        走私犯_2 = 222,
        走私犯_3 = 223,
        总督警卫_1 = 231,
        总督警卫_2 = 232,
        鬣狗成员 = 241,
        鬣狗成员2 = 242,
        鬣狗成员3 = 243,
        鬣狗成员4 = 244,
        鬣狗教官 = 245,
        码头工人_1 = 251,
        码头工人3 = 253,
        总督_1 = 261,
        总督_2 = 262
    }

    // 角色id（敌人 1000-2999，Boss 2000-2999）
    // 代码里的字面量：1000 木头人（不死），1008 支援走私犯（支援AI），1009 米斯特走私犯，1020 金色飞贼
    public enum EEnemyId
    {
        无 = 0,
        /// <summary>
        /// ERoleId.假人 also names 1000, so two enums label the same id.
        /// </summary>
        木头人 = 1000,
        史莱姆 = 1001,
        毒莱姆 = 1002,
        手弩混混 = 1003,
        炸弹走私犯 = 1004,
        木盾走私犯 = 1005,
        水池混混 = 1006,
        总督警卫 = 1007,
        支援走私犯 = 1008,
        米斯特走私犯 = 1009,
        小蝠鲼 = 1010,
        蛇 = 1011,
        光蝠 = 1012,
        钻地虫 = 1013,
        金色飞贼 = 1020,
        丘丘人 = 1101,
        深渊蚊 = 1102,
        跳蛛 = 1103,
        沙鼠祭司 = 1104,
        尖刺小哥布林 = 1105,
        小型椎骨龙 = 1106,
        小型骨翼龙 = 1107,
        大型骨翼龙 = 1108,
        傀儡1 = 1111,
        傀儡2 = 1112,
        傀儡3 = 1113,
        傀儡4 = 1114,
        傀儡5 = 1115,
        晶花1 = 1121,
        晶花2 = 1122,
        旅影 = 1123,
        鸢 = 1124,
        /// <summary>
        /// 2005-2007 fall in the Boss sub-range 2000-2999.
        /// </summary>
        蝠鲼人形 = 2005,
        奇恩 = 2006,
        第四章_总督矛 = 2007
    }

    // 角色id 500-999，只用来转成名字（也是 Prefabs/Characters/Wildlife 下的预制体名）；值取自 Map.InitWildlife、AIBehaviour 和 FTHelper 的动作表
    public enum EWildlifeId
    {
        /// <summary>
        /// 504 and 512 have no member. Enum.ToString on those ids returns the digits instead of a
        /// name.
        /// </summary>
        CatUnderground = 501,
        CatSquare = 502,
        DogSquare = 503,
        PatchCrab = 505,
        Frog = 506,
        Owl = 507,
        Fox = 508,
        Pigeon = 509,
        Squirrel = 510,
        Seagull = 511,
        Hare = 513,
        Crow = 514,
        Hummingbird = 515,
        Stud = 516
    }

    // 角色id：道具 3500-3699
    public enum EPropId
    {
        // 娃娃：PropService、GoCacheService.GetSkillRange 按 3502 认娃娃，名字同预制体 Prefabs/Characters/Prop/娃娃
        娃娃 = 3502,
        迷你史莱姆 = 3510,
        迷你毒莱姆 = 3511
    }

    // 角色id：shi 为托莉(2)，猫搬运工 2074（代码里的变量名 c2074）
    public enum ECharacter
    {
        /// <summary>
        /// Same value as EPlayerId.红莲 and ECharacterType.托莉.
        /// </summary>
        shi = 2,
        角色_猫搬运工 = 2074,
        /// <summary>
        /// 3040 sits in the 3000-3199 map-object range described in MapEnums.
        /// </summary>
        组件_小电梯 = 3040
    }

    // 角色id
    public enum ERoleId
    {
        假人 = 1000,
        总督__普通 = 2008,
        曼塔 = 2010
    }

    // 角色id
    public enum EMonster
    {
        /// <summary>
        /// 1014 is in the enemy range and 3503 is in the prop range 3500-3699.
        /// </summary>
        巨鼠大监 = 1014,
        手里剑 = 3503
    }

    // 角色id
    public enum EDynamicId
    {
        /// <summary>
        /// 3601 also falls in the 3500-3699 prop range.
        /// </summary>
        射线攻击 = 3601
    }

    // 与角色id比较：主角即希德(1)
    public enum EInteractType
    {
        主角 = 1
    }

    // SceneProxy 把 托莉、时零 当角色id比较：托莉=2，时零=51（浮叶风格的时灵）
    // EActor 是它的别名（对白演出的说话角色类型，空格 为不设说话人）
    public enum ECharacterType
    {
        None = 0,
        英雄 = 1,
        托莉 = 2,
        Npc = 3,
        环境生物 = 4,
        敌人 = 5,
        物件 = 6,
        资源点 = 7,
        出入口 = 8,
        道具 = 9,
        空格 = 10,
        /// <summary>
        /// 51 equals EPlayerId.浮叶, which is what lets a comparison against 时零 match that character
        /// id.
        /// </summary>
        时零 = 51
    }

    // 表情状态机参数 EExpress 的整数值，对白表 smallExpression 也存这个数
    // 0 为无表情
    public enum ECharacterExpress
    {
        /// <summary>
        /// Each value must equal the integer the animator expects. Renumbering a member changes
        /// which expression the stored table numbers show.
        /// </summary>
        感叹号红 = 1,
        正在说话 = 2,
        舒一口气 = 3,
        鬼脸吐舌头 = 4,
        被致盲 = 5,
        醉酒 = 6,
        头上有包 = 7,
        害怕 = 8,
        睡着 = 9,
        升级 = 10,
        得意 = 11,
        休息 = 12,
        蛇 = 13,
        眩晕 = 14,
        流汗 = 15,
        慌张 = 16,
        舔刀 = 17,
        嘲讽 = 18,
        零食 = 19,
        皱眉 = 20
    }

    // ERoleModelPosture 是它的别名（MapMgr 在两者间直接赋值）
    // 正常、Stand 即 站立
    public enum EModelPosture
    {
        /// <summary>
        /// 站立 is 0, so a default-initialised posture reads as standing.
        /// </summary>
        站立 = 0,
        Stand = 站立,
        正常 = 站立,
        倒地 = 1,
        坐姿 = 2,
        跪姿 = 3,
        蹲姿 = 4,
        站靠 = 5,
        左右朝向 = 6
    }

    // 八个方向为 1-8（EnemyAIWander 用 Random.Range(1, 9)），None 为 0
    public enum EDirection
    {
        /// <summary>
        /// For ints, Random.Range(1, 9) excludes 9, so it yields 1-8 and never None.
        /// </summary>
        None = 0,
        无方向 = None,
        无 = None,
        上左 = 1,
        上右 = 2,
        下左 = 3,
        下右 = 4,
        向上 = 5,
        向下 = 6,
        向左 = 7,
        向右 = 8,
        /// <summary>
        /// Right is an alias of 向右 and is also 8.
        /// </summary>
        Right = 向右
    }

    // 状态名文本 EUIText 300 + 值
    public enum EToriState
    {
        /// <summary>
        /// Example: 参战 (3) reads its name from EUIText 303.
        /// </summary>
        None = 0,
        随行 = 1,
        探索 = 2,
        参战 = 3,
        休息 = 4,
        害怕 = 5,
        倒地 = 6,
        时停 = 7
    }

    // None 与 无 相同：SetAI(无) 清除AI
    public enum EAIState
    {
        无 = 0,
        /// <summary>
        /// None is an alias of 无, so SetAI(None) also clears the AI.
        /// </summary>
        None = 无,
        静止 = 1,
        巡逻 = 2,
        跟随 = 3,
        探索 = 4,
        靠近 = 5,
        战斗 = 6,
        跑位 = 7,
        对峙 = 8,
        躲避 = 9,
        防御 = 10,
        虚弱 = 11,
        隐身 = 12,
        停滞 = 13
    }

    public enum EAIPolicyType
    {
        /// <summary>
        /// Implicit values: 攻击 is 0 and 支援 is 1.
        /// </summary>
        攻击,
        支援
    }

    public enum EAttackPeriod
    {
        第一阶段,
        第二阶段
    }

    // 对话选项表里以数字 1-6 出现（<=6 为属性）
    public enum EAttributeType
    {
        /// <summary>
        /// Numbers 1-6 in the dialogue option table are attributes, and 0 is None.
        /// </summary>
        None = 0,
        街头习性 = 1,
        理性思考 = 2,
        热血笨蛋 = 3,
        偷窃 = 4,
        感知 = 5,
        砍价 = 6
    }

    public enum ETagName
    {
        Player,
        Enemy
    }

    public enum ETransformName
    {
        name,
        tag
    }

    public enum EExploreType
    {
        None,
        资源,
        掉落物
    }
}
