/*
 * Declares per-character enums that rename ERoleState values for naming and logs. Most members
 * copy their number from ERoleState or a constant class through an int cast, so they follow
 * ERoleState if it is renumbered. The literal members 101, 102, 107, 108, 311, 126 and 127 do not
 * follow it. A member's name may differ from the ERoleState member it points at, and different
 * characters reuse the same number with different meanings.
 */
namespace LORVETRO
{
    // 各角色对 ERoleState 中大于 commonStateEnd 的状态的命名（CharacterState.GetCustomStateName）。
    // 数值与 ERoleState 相同；同名成员取同一数值。

    public enum RoleStateShiLing
    {
        刻咏唱 = 101,
        刻收集 = 102,
        /// <summary>
        /// Shares 害怕's value, which is the same state PlayerState.状态0 names.
        /// </summary>
        恐惧 = (int)ERoleState.害怕,
        /// <summary>
        /// 休息椅 takes 看守's number under a different name.
        /// </summary>
        休息椅 = (int)ERoleState.看守,
        火炬 = (int)ERoleState.导航,
        惩戒 = (int)ERoleState.抓命,
        /// <summary>
        /// 107 and 108 are literals, so they stay fixed when ERoleState changes.
        /// </summary>
        绽放 = 107,
        以战止战 = 108,
        // 时停技：UIGameStopTime 在时停开始/结束时以角色 id 释放，ToriStateTransposition 按它切换操控
        置换 = (int)ERoleState.时停技,
        疾风 = (int)ERoleState.技能霁峰,
    }

    public enum RoleStateHongLian
    {
        技能霁峰 = (int)ERoleState.技能霁峰,
        飞燕 = (int)ERoleState.技能飞烟,
        洪刃 = (int)ERoleState.洪刃,
        /// <summary>
        /// 鹰眼 takes the value of 猎火.
        /// </summary>
        鹰眼 = (int)ERoleState.猎火,
        焱梵 = (int)ERoleState.焱梵,
        暗焱梵 = (int)ERoleState.暗焱梵,
        /// <summary>
        /// 觅食 takes the value of 水月.
        /// </summary>
        觅食 = (int)ERoleState.水月,
        丰饶云生成的出血 = (int)ERoleState.丰饶云生成的出血,
        增伤的丰饶云生成的出血 = (int)ERoleState.增伤的丰饶云生成的出血,
        天赋时间停止攻击 = (int)ERoleState.天赋时间停止攻击,
        气管切开 = (int)ERoleState.气管切开,
        空想痒刮 = (int)ERoleState.空想痒刮,
        /// <summary>
        /// 311 is a literal and does not follow ERoleState.
        /// </summary>
        破绽 = 311,
    }

    public enum RoleStateFuYe
    {
        额外Q技能 = (int)ERoleState.额外Q技能,
        额外W技能 = (int)ERoleState.额外W技能,
        额外Q技能后 = (int)ERoleState.额外Q技能后,
        额外W技能后 = (int)ERoleState.额外W技能后,
        额外E技能后 = (int)ERoleState.额外E技能后,
        额外R技能后 = (int)ERoleState.额外R技能后,
        额外Q被动 = (int)ERoleState.额外Q被动,
        额外W被动 = (int)ERoleState.额外W被动,
        额外X技能 = (int)ERoleState.额外X技能,
        额外X被动 = (int)ERoleState.额外X被动,
        奉烨技能3 = (int)ERoleState.奉烨技能3,
        发条拾音 = (int)ERoleState.发条拾音,
        浮叶飞刀散射 = (int)ERoleState.浮叶飞刀散射,
    }

    public enum RoleStateFuYeKnife
    {
        攻击 = (int)ERoleState.攻击,
    }

    public enum RoleStateHero
    {
        闪避 = (int)ERoleState.闪避,
    }

    public enum RoleStateSid
    {
        攻击1 = (int)ERoleState.攻击1,
        攻击2 = (int)ERoleState.攻击2,
        攻击3 = (int)ERoleState.攻击3,
        攻击4 = (int)ERoleState.攻击4,
        射击 = (int)ERoleState.射击,
        救援 = (int)ERoleState.救援,
        守护之矢 = (int)ERoleState.守护之矢,
        举盾 = (int)ERoleState.举盾,
        能量构建 = (int)ERoleState.能量构建,
    }

    public enum RoleStateSega
    {
        挥舞 = (int)ERoleState.挥舞,
        龙爪 = (int)ERoleState.龙爪,
        回旋 = (int)ERoleState.回旋,
    }

    public enum RoleStateMantaHuman
    {
        /// <summary>
        /// Because None maps to ERoleState.None, a none state reads as None rather than as a
        /// number.
        /// </summary>
        None = (int)ERoleState.None,
        /// <summary>
        /// The numbered source members are renamed: 雷击 is 蝠鲼人3, 雷球 is 蝠鲼人4 and 美人护盾 is 蝠鲼人5.
        /// </summary>
        雷击 = (int)ERoleState.蝠鲼人3,
        雷球 = (int)ERoleState.蝠鲼人4,
        美人护盾 = (int)ERoleState.蝠鲼人5,
    }

    public enum RoleStateMantaBoss
    {
        蝠鲼1 = (int)ERoleState.蝠鲼1,
        蝠鲼2 = (int)ERoleState.蝠鲼2,
        蝠鲼3 = (int)ERoleState.蝠鲼3,
        蝠鲼4 = (int)ERoleState.蝠鲼4,
        蝠鲼5 = (int)ERoleState.蝠鲼5,
        蝠鲼6 = (int)ERoleState.蝠鲼6,
    }

    public enum RoleStateGovernorSpear
    {
        技能1 = (int)ERoleState.技能1,
        技能2 = (int)ERoleState.技能2,
        /// <summary>
        /// 圆挥 is 技能3 and 炫目武技 is 技能4, while 技能1 and 技能2 keep their generic names.
        /// </summary>
        圆挥 = (int)ERoleState.技能3,
        炫目武技 = (int)ERoleState.技能4,
        雷电招来 = (int)ERoleState.技能5,
    }

    public enum RoleStateGovernorNormal
    {
        技能1 = (int)ERoleState.技能1,
        技能2 = (int)ERoleState.技能2,
        技能3 = (int)ERoleState.技能3,
        技能4 = (int)ERoleState.技能4,
    }

    public enum RoleStateHardwin
    {
        技能1 = (int)ERoleState.技能1,
        技能2 = (int)ERoleState.技能2,
        技能3 = (int)ERoleState.技能3,
        技能4 = (int)ERoleState.技能4,
    }

    public enum RoleStateKian
    {
        技能1 = (int)ERoleState.技能1,
        技能2 = (int)ERoleState.技能2,
        技能3 = (int)ERoleState.技能3,
        技能4 = (int)ERoleState.技能4,
    }

    public enum RoleStateSwordMan
    {
        剑客1 = (int)ERoleState.剑客1,
        剑客2 = (int)ERoleState.剑客2,
        剑客3 = (int)ERoleState.剑客3,
        剑客4 = (int)ERoleState.剑客4,
        剑客5 = (int)ERoleState.剑客5,
        剑客6 = (int)ERoleState.剑客6,
        剑客7 = (int)ERoleState.剑客7,
        剑客8 = (int)ERoleState.剑客8,
        剑客9 = (int)ERoleState.剑客9,
        /// <summary>
        /// 乾坤一掷 is 剑客10, the only member here that is renamed.
        /// </summary>
        乾坤一掷 = (int)ERoleState.剑客10,
    }

    public enum RoleStateRobel
    {
        罗贝尔4 = (int)ERoleState.罗贝尔4,
        罗贝尔5 = (int)ERoleState.罗贝尔5,
        罗贝尔6 = (int)ERoleState.罗贝尔6,
        罗贝尔7 = (int)ERoleState.罗贝尔7,
        罗贝尔1121 = (int)ERoleState.罗贝尔1121,
        罗贝尔1122 = (int)ERoleState.罗贝尔1122,
    }

    public enum RoleStateSohei
    {
        沙法和1 = (int)ERoleState.沙法和1,
        沙法和3 = (int)ERoleState.沙法和3,
    }

    public enum RoleStateMouseBoss
    {
        巨鼠跳跃 = (int)ERoleState.巨鼠跳跃,
    }

    public enum RoleStateCrab
    {
        钳蟹1 = (int)ERoleState.钳蟹1,
        钳蟹2 = (int)ERoleState.钳蟹2,
        钳蟹3 = (int)ERoleState.钳蟹3,
        钳蟹4 = (int)ERoleState.钳蟹4,
        /// <summary>
        /// 闪避 is the generic dodge state, the same value RoleStateHero and RoleStateBito use.
        /// </summary>
        闪避 = (int)ERoleState.闪避,
    }

    public enum RoleStateBito
    {
        技能1 = (int)ERoleState.技能1,
        技能2 = (int)ERoleState.技能2,
        闪避 = (int)ERoleState.闪避,
        攻击1 = (int)ERoleState.攻击1,
        攻击2 = (int)ERoleState.攻击2,
        攻击3 = (int)ERoleState.攻击3,
    }

    public enum RoleStateBurrowBug
    {
        技能1 = (int)ERoleState.技能1,
    }

    public enum RoleStateGangsterPool
    {
        /// <summary>
        /// Both values pass through GangsterPoolConstant, where they are cast from the literals 124
        /// and 125.
        /// </summary>
        怪物入池状态 = (int)GangsterPoolConstant.怪物入池状态,
        怪物出池状态 = (int)GangsterPoolConstant.怪物出池状态,
    }

    public enum RoleStateGangsterKnife
    {
        技能1 = (int)ERoleState.技能1,
        /// <summary>
        /// Reads 技能2 through GangsterKnifeConstant, so this member and RoleStateGangsterKnife's
        /// source share that value.
        /// </summary>
        歇斯底里状态 = (int)GangsterKnifeConstant.歇斯底里状态,
    }

    public enum RoleStateGoldenSnitch
    {
        /// <summary>
        /// Resolves to 技能1 through GoldenSnitchConstant.
        /// </summary>
        飞贼飞行状态 = (int)GoldenSnitchConstant.飞贼飞行状态,
    }

    // 猫广场、狗广场：眨眼 = (int)ERoleState.受击（静止 AI 随机设定），耳朵抖动 = 126（碰到主角）
    public enum RoleStateCatSquare
    {
        /// <summary>
        /// 126 is a literal, and RoleStateDogSquare uses the same number for the same twitch.
        /// </summary>
        耳朵抖动 = 126,
    }

    public enum RoleStateDogSquare
    {
        耳朵抖动 = 126,
    }

    // 幽邃之路猫：耳朵抖动 = (int)ERoleState.倒地（静止 AI 随机设定），尾巴抖动 = 127（碰到主角）
    public enum RoleStateCatUnderground
    {
        /// <summary>
        /// 127 is the value just after the 126 used by the square cat and dog.
        /// </summary>
        尾巴抖动 = 127,
    }

    // 乌鸦整理 = (int)ERoleState.受击，属于通用状态段，没有自己的名字
    public enum RoleStateCrow
    {
    }
}
