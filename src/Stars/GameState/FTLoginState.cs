/*
 * Moves to "Start" on its first update; events keep the default behaviour.
 */
using LORVETRO;
using Stars;

// 登录：单机游戏无需登录，直接进入 Start
public class FTLoginState : GameState
{
    public override string update(float d)
    {
        return "Start";
    }
}
