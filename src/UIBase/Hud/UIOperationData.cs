/*
 * Declares two enums with no named members.
 */
namespace LORVETRO
{
    // UIOperation（演出数据）里的字段类型，代码里没有读取，只随演出数据保存

    public enum Hint
    {
    }

    public enum MotionPicture
    {
    }
}
