/*
 * Declares map and scene enums. EGameMap holds map table ids grouped into numbered bands. The
 * enums after it cover map types, regions, minimap names, animation values, resource points,
 * doors, objects, traps and decoration categories. Range checks work only while each map and
 * object stays inside its band. Aliases such as none and 无 add a second name to an existing value.
 */
namespace LORVETRO
{
    // 地图表id
    // FTHelper.IsUnderground/IsTown/IsLuShanHu… 按区间判断（地下1-99，城镇101-199(室内131起)，小游戏201-250，海岛251-300，陆珊瑚301-350，红杉林351-400，沼泽401-450，Boss关卡501-550，暗道601-650，竹林651-700，总督府701-750，雪山塔751-800）
    // 初始房间不在地下区间（IsUnderground单独判断）
    // Name 不是地图（遍历时跳过）
    public enum EGameMap
    {
        None = 0,
        /// <summary>
        /// Lower-case alias, also 0.
        /// </summary>
        none = None,
        /// <summary>
        /// Being negative keeps it outside every band listed above.
        /// </summary>
        Name = -1,
        关卡1_3 = 3,
        关卡1_7 = 7,
        关卡1_9 = 9,
        关卡1_10 = 10,
        关卡2_1 = 21,
        关卡2_2 = 22,
        关卡2_5 = 25,
        关卡2_6 = 26,
        关卡3_1 = 31,
        /// <summary>
        /// 40 and 41 fall in the underground band 1-99.
        /// </summary>
        下水道码头 = 40,
        生活区 = 41,
        城镇 = 101,
        城镇广场 = 102,
        平民区 = 103,
        岚烟街 = 104,
        政府街 = 105,
        羚羊街 = 106,
        总督花园 = 107,
        码头 = 108,
        星陨桥 = 109,
        墓地 = 110,
        悬崖底 = 111,
        海滩 = 112,
        广场战斗场景 = 121,
        平民区战斗场景 = 122,
        岚烟街战斗场景 = 123,
        港口战斗场景 = 124,
        墓地战斗场景 = 125,
        海滩战斗场景 = 126,
        /// <summary>
        /// Example: 诊所 (134) is both inside the town band 101-199 and at or above 131, the start of
        /// the indoor part.
        /// </summary>
        酒馆 = 131,
        酒馆一楼 = 132,
        酒馆二楼 = 133,
        诊所 = 134,
        工坊 = 135,
        工坊二楼 = 136,
        鬣狗公会一楼 = 137,
        鬣狗公会二楼 = 138,
        羚羊大厅 = 139,
        羚羊侧室 = 140,
        酒馆战斗场景 = 151,
        羚羊大厅战斗场景 = 152,
        /// <summary>
        /// 201 opens the mini-game band 201-250.
        /// </summary>
        射击场地 = 201,
        海岛营地 = 251,
        海岛营地战斗场景 = 252,
        鬣狗船头 = 253,
        陆珊瑚关卡2 = 302,
        陆珊瑚关卡4 = 304,
        陆珊瑚关卡5 = 305,
        陆珊瑚关卡10 = 310,
        陆珊瑚关卡11 = 311,
        陆珊瑚关卡12 = 312,
        陆珊瑚关卡14 = 314,
        红杉林关卡8 = 358,
        红杉林关卡9 = 359,
        红杉林关卡10 = 360,
        红杉林关卡11 = 361,
        红杉林关卡12 = 362,
        红杉林关卡15 = 365,
        红杉林关卡18 = 368,
        红杉林关卡19 = 369,
        红杉林关卡20 = 370,
        Boss关卡下水道 = 501,
        Boss关卡巨鼠 = 502,
        Boss关卡瑟加 = 503,
        Boss关卡罗贝尔 = 504,
        Boss关卡陆珊瑚 = 505,
        Boss关卡沼泽 = 506,
        Boss关卡竹林 = 507,
        Boss关卡总督府 = 508,
        暗道关卡09 = 609,
        暗道关卡11 = 611,
        总督府关卡01 = 701,
        总督府关卡03 = 703,
        总督府关卡04 = 704,
        总督府关卡05 = 705,
        总督府酒窖 = 710,
        雪山塔前 = 751,
        塔战斗房 = 752,
        塔休息房 = 753,
        /// <summary>
        /// 901 lies outside every band, so a range check alone would never treat it as underground.
        /// </summary>
        初始房间 = 901
    }

    // UIMap 用 (int)currentMapType - 1 作页签索引：主城0，副本1
    public enum EMapType
    {
        None = 0,
        /// <summary>
        /// Example: 主城 (1) gives tab 0 and 副本 (2) gives tab 1. None has no tab.
        /// </summary>
        主城 = 1,
        副本 = 2
    }

    public enum EMapRange
    {
        None,
        城镇,
        下水道,
        海岛,
        陆珊瑚,
        红杉林,
        暗道,
        沼泽,
        竹林副本,
        总督府副本,
        雪山塔,
        小游戏
    }

    public enum ESecondMapType
    {
        None,
        陆珊瑚,
        红杉林,
        沼泽
    }

    // 名称文本 EUIText 160 + 值（161、162）
    public enum EGlobalMap
    {
        None = 0,
        阿斯特拉大陆 = 1,
        /// <summary>
        /// Example: 酒桶岛 (2) reads its name from EUIText 162.
        /// </summary>
        酒桶岛 = 2
    }

    // 小地图id来自地图数据
    // 名称文本 EUIText 162 + 值
    public enum EMiniMap
    {
        /// <summary>
        /// Example: minimap id 3 reads its name from EUIText 165.
        /// </summary>
        None = 0
    }

    // 地图动画状态机参数 EMapMotion 的整数值
    public enum EMapMotion
    {
        /// <summary>
        /// Each value must equal the integer the map animator expects.
        /// </summary>
        无 = 0,
        水已消失 = 1,
        水已注满 = 2,
        水消失动画 = 3,
        水注满动画 = 4,
        悬崖底部 = 5,
        战损1 = 6,
        战损2 = 7,
        战损3 = 8
    }

    public enum EMapResourceType
    {
        地图房间,
        出入口,
        宝箱,
        机关,
        电梯
    }

    public enum EMapIndicationType
    {
        None = 0,
        无 = None,
        箭头 = 1,
        门 = 2,
        宝箱 = 3,
        机关 = 4,
        传送点 = 5,
        电梯 = 6,
        存档 = 7,
        酒馆 = 8,
        工坊 = 9,
        诊所 = 10,
        炼金 = 11,
        烹饪 = 12
    }

    public enum EMapMarkPointType
    {
    }

    // 角色id：出入口 4000-4999，升降机是物件段里的 3044（FTHelper.IsDoor）
    public enum EDoorId
    {
        /// <summary>
        /// 3044 lies outside the 4000-4999 door range, so a door check has to test it separately.
        /// </summary>
        升降机 = 3044,
        关卡1_1到1_2门 = 4001,
        关卡1_7到boss巨鼠门 = 4002,
        boss巨鼠到关卡1_7门 = 4003,
        关卡1_9到boss瑟加门 = 4004,
        工坊门 = 4005,
        星陨桥到鬣狗公会 = 4006,
        鬣狗公会到广场 = 4007,
        铁门 = 4008,
        电梯 = 4009
    }

    // 角色id：地图物件 3000-3199（3001-3004 是地图边界标记）
    public enum EObjectId
    {
        /// <summary>
        /// Starts at 3010 because 3001-3004 are reserved for boundary markers.
        /// </summary>
        城镇广场血迹 = 3010,
        雕像 = 3011,
        床 = 3012,
        水滴 = 3013,
        浮叶刀 = 3014,
        瀑布 = 3015,
        蜡烛 = 3016
    }

    // 角色id：资源点 3200-3299
    public enum EResouceId
    {
        无 = 0,
        /// <summary>
        /// Each name ends with the last two digits of its id: 3250 is 资源50.
        /// </summary>
        资源50 = 3250,
        资源51 = 3251,
        资源52 = 3252
    }

    public enum EOpenKey
    {
        无,
        关闭沼泽毒气,
        关闭总统府关卡1敌人,
        关闭总统府关卡3敌人,
        关闭总统府关卡4敌人
    }

    public enum EResourceType
    {
        /// <summary>
        /// 空 is 0, the default for an unset field.
        /// </summary>
        空,
        宝箱,
        采集点,
        可破坏点,
        陷阱,
        提示点
    }

    // None/无 是默认的“无状态”
    public enum EResourceStatus
    {
        None = 0,
        无 = None,
        显示 = 1,
        已交互 = 2
    }

    // 0 为正面
    public enum EResourceDirection
    {
        /// <summary>
        /// Only 背面 is named. Front is the implicit 0.
        /// </summary>
        背面 = 1
    }

    public enum EResourceOpenType
    {
        /// <summary>
        /// 0 has no name here.
        /// </summary>
        隐藏显示 = 1
    }

    // 0 为无条件
    public enum EResourceShowCondition
    {
        感知属性 = 1
    }

    public enum EBoxMaterial
    {
        宝箱,
        光点
    }

    public enum ECollectionMaterial
    {
        草药,
        红水晶,
        绿水晶,
        紫水晶,
        金贼巢穴
    }

    public enum EBrokenMaterial
    {
        木桶,
        水桶,
        油桶,
        酒桶群,
        空木箱方,
        空木箱圆顶,
        空木箱叠,
        空木箱尖顶,
        干草堆尖顶,
        干草堆平顶横,
        干草堆平顶竖,
        关卡1_7门,
        红杉林树,
        陆珊瑚大石头散,
        陆珊瑚小石头,
        沼泽泡,
        沼泽树,
        蜘蛛网
    }

    // 0 为单个
    public enum EBombBarrelType
    {
        多个 = 1
    }

    public enum ETrapType
    {
        地刺,
        炸药桶,
        赤纹陷阱
    }

    public enum ETrapState
    {
        默认,
        触发
    }

    public enum EShadowType
    {
        地图阴影,
        人物阴影
    }

    // 顺序与家具物品id段一致：墙面500、地面550、床铺600、桌椅650、挂画1 700、挂画2 750
    public enum EDecorateType
    {
        /// <summary>
        /// Each segment starts at 450 + 50 × value. Example: 床铺 (3) gives 600 and 挂画2 (6) gives
        /// 750.
        /// </summary>
        无 = 0,
        墙面 = 1,
        地面 = 2,
        床铺 = 3,
        桌椅 = 4,
        挂画1 = 5,
        挂画2 = 6
    }

    public enum SceneType
    {
        /// <summary>
        /// Implicit values: Main is 0 and Game is 1.
        /// </summary>
        Main,
        Game
    }
}
