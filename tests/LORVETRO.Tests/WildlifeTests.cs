using System.Text;
using Xunit;

namespace LORVETRO.Tests
{
    public class WildlifeTests
    {
        static string Walk(string key, int frames)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < frames; i++)
            {
                sb.Append("key ").Append(key).Append("\nwait 1\n");
            }
            return sb.ToString();
        }

        // 新游戏，初始房间的升降机到生活区（夜晚）
        static readonly string ToLivingArea = "click btnNew\nwait 400\n" + Walk("W", 45) + "wait 10\nkey E\nwait 30\nkey Return\nwait 300\n";

        // C5：生活区夜晚的野生动物（wildlife.gcfg）随地图创建；希德往下走，广场猫抖耳朵，兔子跳走后消失
        [Fact]
        public void CatTwitchesAndHareRunsAwayWhenHeroComes()
        {
            var (_, output) = GameRun.Play(ToLivingArea + "screen\n" + Walk("S", 60) + "wait 120\nscreen\n", 10);
            int arrive = output.IndexOf("创建地图：生活区");
            Assert.True(arrive > 0);
            string after = output.Substring(arrive);
            Assert.Contains("CatSquare(Clone)1切换到AI状态-静止", after);
            int first = after.IndexOf("生活区(Clone)\n");
            int last = after.LastIndexOf("生活区(Clone)\n");
            Assert.Contains("\n  Hare(Clone)2\n", after.Substring(first, last - first));
            string walked = after.Substring(last);
            Assert.Contains("CatSquare(Clone)1切换到耳朵抖动状态", after.Substring(first));
            Assert.Contains("Hare(Clone)2切换到移动状态", after.Substring(first));
            Assert.Contains("\n  CatSquare(Clone)1\n", walked);
            Assert.DoesNotContain("Hare(Clone)2", walked);
            Assert.DoesNotContain("[Exception]", output);
        }
    }
}
