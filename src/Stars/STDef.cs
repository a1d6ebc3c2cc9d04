/*
 * State names that states return to request a transition.
 */
namespace Stars
{
    // 状态名（与 GameStateSystem 注册的名字一致）
    public static class STDef
    {
        public const string Init_Load = "Init_Load";
        public const string Init_UpdateRes = "Init_UpdateRes";
    }
}
