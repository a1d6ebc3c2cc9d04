/*
 * Declares input mapping enums: the game functions that can be bound, the gamepad buttons and
 * keyboard keys they bind to, and the mouse lock state.
 */
namespace LORVETRO
{
    public enum EKeyMapFunction
    {
        None,
        普攻,
        闪避,
        交互,
        时停,
        切换目标,
        托莉特技,
        托莉互动,
        爆发,
        蓄力攻击,
        弓箭,
        切换互动角色
    }

    // 按成员名解析与显示（UIKeyMapPopup）
    public enum EKeyMapHandler
    {
        None = 0,
        /// <summary>
        /// Members are parsed and shown by name, so renaming one changes the label the player sees.
        /// </summary>
        A = 1,
        B = 2,
        X = 3,
        Y = 4,
        LB = 5,
        RB = 6
    }

    // 按成员名解析与显示（UIKeyMapPopup）
    public enum EKeyMapKB
    {
        None = 0,
        左键 = 1,
        右键 = 2,
        E = 3,
        F = 4,
        Q = 5,
        R = 6,
        shift = 7
    }

    public enum EMouseState
    {
        Default,
        锁定
    }
}
