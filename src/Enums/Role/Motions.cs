/*
 * Declares one motion enum per character, each renaming EMotion numbers that have a
 * character-specific meaning. Most are empty, so those characters keep the EMotion names. The same
 * number can mean different things for different characters: 311 is an ear twitch for the square
 * cat and dog, movement for the fox and frog, and a diagonal-down move for the hare. MotionNormal
 * names values of the UIGame animator parameter.
 */
namespace LORVETRO
{
    // 各角色的动作名（ModelAnima2D.PlayMotion 用 FTHelper.GetRoleMotion 查名字写日志），数值即 EMotion 的数值。
    // 只写代码里给出角色专用含义的动作（FT_Helper 中野生动物状态直接用的 (EMotion)111/311 等），其余动作沿用 EMotion 的名字。

    public enum MotionAnt
    {
    }

    public enum MotionAntelopeBoy
    {
    }

    public enum MotionBister
    {
    }

    public enum MotionBito
    {
    }

    public enum MotionBurrowBug
    {
    }

    public enum MotionCatSquare
    {
        /// <summary>
        /// Example: motion 311 on this cat is 耳朵抖动, while MotionFox names the same number 移动.
        /// </summary>
        耳朵抖动 = 311,
        眨眼 = 312,
    }

    public enum MotionCatUnderground
    {
        耳朵抖动 = 311,
        /// <summary>
        /// 312 means a tail twitch here but a blink for the square cat and dog.
        /// </summary>
        尾巴抖动 = 312,
    }

    public enum MotionCrab
    {
    }

    public enum MotionCrow
    {
        /// <summary>
        /// 113 and 313 are 200 apart, the same gap as between 111 and 311 in MotionHare.
        /// </summary>
        斜上整理 = 113,
        斜下整理 = 313,
    }

    public enum MotionDogSquare
    {
        耳朵抖动 = 311,
        眨眼 = 312,
    }

    public enum MotionFox
    {
        移动 = 311,
    }

    public enum MotionFrog
    {
        移动 = 311,
    }

    public enum MotionFuYe
    {
    }

    public enum MotionFuYeKnife
    {
    }

    public enum MotionGangsterArrow
    {
    }

    public enum MotionGangsterKnife
    {
    }

    public enum MotionGangsterPool
    {
    }

    public enum MotionGovernorGuard
    {
    }

    public enum MotionGovernorNormal
    {
    }

    public enum MotionGovernorSpear
    {
    }

    public enum MotionHare
    {
        斜上移动 = 111,
        斜下移动 = 311,
    }

    public enum MotionHero
    {
    }

    public enum MotionHongLian
    {
    }

    public enum MotionHyenaDenis
    {
    }

    public enum MotionHyenaMember
    {
    }

    public enum MotionKian
    {
    }

    public enum MotionMantaBoss
    {
    }

    public enum MotionMantaHuman
    {
    }

    public enum MotionOldJom
    {
    }

    public enum MotionOwl
    {
    }

    public enum MotionParrot
    {
    }

    public enum MotionPeco
    {
    }

    public enum MotionPigeon
    {
    }

    public enum MotionRabbit
    {
    }

    public enum MotionRobel
    {
    }

    public enum MotionSega
    {
    }

    public enum MotionShiLing
    {
    }

    public enum MotionSmugglerPipe
    {
    }

    public enum MotionSmugglerShield
    {
    }

    public enum MotionSohei
    {
    }

    public enum MotionSpider
    {
    }

    public enum MotionSquirrel
    {
    }

    public enum MotionStair
    {
    }

    public enum MotionStarControl
    {
    }

    public enum MotionStud
    {
    }

    public enum MotionSwordMan
    {
    }

    public enum MotionTuanZi
    {
    }

    public enum MotionWaterControl
    {
    }

    public enum MotionXiDe
    {
    }

    public enum MotionZhi
    {
    }

    /// <summary>
    /// UIGame 动画机的 "EMotion" 参数。
    /// </summary>
    public enum MotionNormal
    {
        /// <summary>
        /// Both values must equal the animator's integers.
        /// </summary>
        大蝠鲼眼睛 = 1,
        蓄力中 = 2,
    }
}
