using Xunit;

namespace LORVETRO.Tests
{
    public class ToolsTests
    {
        const string NewGame = "click btnNew\nwait 200\n";

        // G1：游戏中按右Shift打开调试面板，面板按钮打开存档界面
        [Fact]
        public void DebugPanelOpensWithRightShift()
        {
            var (_, before) = GameRun.Play(NewGame + "click 展示UI功能入口\nwait 2\nclick 打开存档UI\nwait 5\n", 10);
            Assert.DoesNotContain("OpenUI:UISave", before);

            var (_, output) = GameRun.Play(NewGame + "key RightShift\nwait 2\nclick 展示UI功能入口\nwait 2\nclick 打开存档UI\nwait 5\n", 10);
            Assert.Contains("OpenUI:UISave", output);
        }

        // C4：调试面板打开陆珊瑚大地图：据点和连线按配置生成，点已解锁的据点即前往
        [Fact]
        public void SecondMapShowsNodesAndMoves()
        {
            var (_, output) = GameRun.Play(NewGame + "key RightShift\nwait 2\nclick 陆珊瑚大地图\nwait 60\nscreen\nclick SecondMapNode(Clone)\nwait 200\n", 10);
            Assert.Contains("OpenUI:UISecondMap", output);
            Assert.Equal(2, output.Split("SecondMapNode(Clone)").Length - 1);
            Assert.Contains("SecondMapLine(Clone)", output);
            Assert.Contains("大地图直接播放演出", output);
        }
    }
}
