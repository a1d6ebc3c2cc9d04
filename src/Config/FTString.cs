/*
 * Holds tag name constants for enemy, player and door objects.
 */
namespace LORVETRO
{
    /// <summary>
    /// 常用字符串（标签）
    /// </summary>
    public static class FTString
    {
        public const string Tag_Enemy = "Enemy";
        public const string Tag_Player = "Player";
        public const string Tag_Door = "Door";
    }
}
