/*
 * Declares combat enums: buff table ids, hit effects, floating number colours and words, skill and
 * attack stage states, and two constant classes. Members that act as table ids, sprite positions
 * or range bounds have explicit values. State enums without values count from 0 in declaration
 * order. Aliases put extra names on existing values and add no new numbers.
 */
namespace LORVETRO
{
    // Buff表id
    // RoleCharacter.BuffColorBegin 用 钳制..瘸腿减伤 的区间（带颜色的减益），所以这一段连续
    public enum EBuff
    {
        无敌 = 1,
        减速 = 2,
        /// <summary>
        /// Any check from 钳制 (10) to 瘸腿减伤 (18) includes every value between them. A buff inserted
        /// at 10-18 would therefore get the colour as well.
        /// </summary>
        钳制 = 10,
        冰冻 = 11,
        束缚 = 12,
        出血 = 13,
        裂伤 = 14,
        剧毒 = 15,
        中毒 = 16,
        瘸腿 = 17,
        瘸腿减伤 = 18,
        /// <summary>
        /// 20 comes after a gap at 19 and lies outside the coloured range.
        /// </summary>
        致盲 = 20,
        醉酒 = 21,
        毒雾 = 22,
        一次性毒 = 23,
        鬼火 = 24,
        狙击标记 = 25,
        比陶锁敌 = 26,
        气动加攻 = 30,
        气动热力强化 = 31,
        气动破血 = 32,
        急速齿轮 = 33,
        钉枪加速 = 34,
        破刻加攻 = 35,
        攻击强化 = 36,
        盾击减伤 = 37,
        洁身自好 = 38,
        影 = 39,
        希德灵珠效果 = 40,
        微毒免疫 = 41,
        /// <summary>
        /// Food buffs occupy 50-60.
        /// </summary>
        烤栗子 = 50,
        阿斯特拉煎鱼 = 51,
        烤蘑菇 = 52,
        萌布朗 = 53,
        烤肉干 = 54,
        星辰虾饼 = 55,
        栗子牛奶 = 56,
        橘子汁 = 57,
        冰糖栗子 = 58,
        红杉果 = 59,
        麦酒 = 60
    }

    public enum EBeAttackEffect
    {
        None,
        钉枪,
        狙击,
        盾牌,
        气动,
        长牙,
        疾风,
        飞鸟,
        浮叶匕首,
        爪击,
        锁链,
        激光,
        犰狳,
        飞贼
    }

    // FTNumber 只认 红色/浅红/白色/绿色/浅蓝/英雄暴击/时灵暴击 七套数字：希德打怪用 橙色（暴击 黄色），托莉暴击用 深红，
    // 它们是同一套数字的别名
    public enum EBloodColor
    {
        /// <summary>
        /// Implicitly 0. The seven base members run from 0 to 6.
        /// </summary>
        红色,
        浅红,
        白色,
        绿色,
        浅蓝,
        英雄暴击,
        时灵暴击,
        /// <summary>
        /// 橙色 takes 浅蓝's value 4, so both draw the same digits.
        /// </summary>
        橙色 = 浅蓝,
        黄色 = 英雄暴击,
        深红 = 时灵暴击
    }

    // FTWord 用 spriteArr[(int)word - 1]，从 1 开始
    public enum EHeadWord
    {
        /// <summary>
        /// Example: 咻 (1) reads spriteArr[0] and 感叹号 (14) reads spriteArr[13], so the array needs
        /// at least 14 sprites.
        /// </summary>
        咻 = 1,
        叮 = 2,
        唰 = 3,
        嗵 = 4,
        嘣 = 5,
        噗 = 6,
        哒 = 7,
        啪 = 8,
        嗖 = 9,
        嘭 = 10,
        突 = 11,
        滋啦 = 12,
        击碎 = 13,
        感叹号 = 14
    }

    // FTWord 用 spriteArr[(int)word - 1]，None 为 0
    public enum ESpecialCharacter
    {
        None = 0,
        /// <summary>
        /// The first sprite belongs to Miss (1). None is not meant to be drawn.
        /// </summary>
        Miss = 1,
        处决 = 2,
        招架 = 3
    }

    public enum PhysicMoveType
    {
        击打后退,
        后坐力
    }

    // Null 与 None 相同：HandleDefend 招架时返回 None，Enemy 判断 Null
    public enum BeAttackedDirection
    {
        None = 0,
        /// <summary>
        /// Null equals None, so a check for Null also matches the None that a parry returns.
        /// </summary>
        Null = None,
        正面 = 1,
        背面 = 2
    }

    public enum AttackRangeType
    {
        扇形,
        方形
    }

    public enum EFuYeKnifeType
    {
        爆炸型,
        虚弱型
    }

    public enum ERuneType
    {
        红符石,
        蓝符石,
        黄符石
    }

    public enum EChainState
    {
        None,
        拉取,
        斩击
    }

    public enum EGrabState
    {
        None,
        冲刺,
        抓取,
        弹开
    }

    public enum ELandslideState
    {
        None,
        起跳,
        下落,
        触地
    }

    public enum EWindMillState
    {
        None,
        开始,
        移动,
        结束
    }

    public enum EZhaoLaiState
    {
        None,
        起跳,
        冲击
    }

    /// <summary>
    /// Follows the same stage order as EShootingState; only the last stage has a different name.
    /// </summary>
    public enum EBitoShootingState
    {
        None,
        出枪,
        瞄准,
        射击
    }

    public enum EShootingState
    {
        None,
        出枪,
        瞄准,
        击发
    }

    public enum ESkillStyle
    {
        红莲,
        浮叶
    }

    // None 与 移动 相同：UIGameSkill 跳过 移动，SkillFocus(None) 只清除高亮
    public enum ESkillButtonType
    {
        移动 = 0,
        /// <summary>
        /// None equals 移动, so code that skips 移动 skips None too.
        /// </summary>
        None = 移动,
        基础技能 = 1,
        特殊技能 = 2
    }

    public enum ESkillAoeOrSingle
    {
    }

    // 时灵属性表id（与技能共用时灵树表id，技能用 ERoleState 的值，属性放在 9000 以上）
    // normal 为默认的“无属性”
    public enum EShiLingAttribute
    {
        None = 0,
        normal = None,
        /// <summary>
        /// Example: a shared-table row with id 9002 is 回天. Because ERoleState skill ids stay below
        /// 9000, it is never taken for a skill.
        /// </summary>
        内丹 = 9001,
        回天 = 9002,
        浮游刃升级 = 9003
    }

    // 装备表 weaponType 的数值
    // 0 为近战
    public enum EWeaponType
    {
        /// <summary>
        /// Only 1 is named; other weaponType numbers have no member.
        /// </summary>
        枪 = 1
    }

    // 物品id：希德剑(11)
    public enum EWeaponId
    {
        Melee = 11
    }

    public enum EWeaponMode
    {
    }

    public enum EOrnamentCombination
    {
        None,
        形影
    }

    // 以 int 传给 BagData.CheckEntrySetOpen(int setType, …)：1 血量 2 攻击 3 移动 4 暴击
    // 弹射在暴击时触发
    public static class EOrnamentEntrySet
    {
        public const int 弹射 = 4;
    }

    // 作为 characterId 传给 SceneCameraMgr.SetBind(int, RoleCharacter)，调用时同时给了角色，所以不会按id查找
    public static class EBindCameraState
    {
        public const int 战斗 = 0;
    }
}
