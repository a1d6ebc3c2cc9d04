/*
 * Plain data holder for one system message: a message number and three integer parameters.
 */
namespace Stars
{
    // 系统消息（如相机旋转、缩放）：id 为消息号，param1~3 为参数，小数以 16.16 定点数传（MathUtil.FloatToFix16）
    public class STMsg
    {
        public int id;
        public int param1;
        public int param2;
        public int param3;
    }
}
