namespace LORVETRO
{
    /// <summary>
    /// 帮派池怪的状态。AI 用 技能2/技能3 出招；入池、出池、隐身是剧情或动画设定的非技能状态（StateSequent）。
    /// </summary>
    public static class GangsterPoolConstant
    {
        public const ERoleState 怪物入池状态 = (ERoleState)124;
        public const ERoleState 怪物出池状态 = (ERoleState)125;
        // 入池之后的 nextState
        public const ERoleState 隐身状态 = ERoleState.隐形;
    }

    /// <summary>
    /// 帮派刀手：AI 的 技能2 即歇斯底里。
    /// </summary>
    public static class GangsterKnifeConstant
    {
        public const ERoleState 歇斯底里状态 = ERoleState.技能2;
    }

    /// <summary>
    /// 金飞贼：AI 的 技能1 即飞行。
    /// </summary>
    public static class GoldenSnitchConstant
    {
        public const ERoleState 飞贼飞行状态 = ERoleState.技能1;
    }

    /// <summary>
    /// 托莉的状态0 = 恐惧（PlayerService.ToriFear 设定的 害怕）。
    /// </summary>
    public static class PlayerState
    {
        public const ERoleState 状态0 = ERoleState.害怕;
    }
}
