using Xunit;

namespace LORVETRO.Tests
{
    public class BootTests
    {
        // A1：启动到标题菜单；退出按钮经确认后结束程序
        [Fact]
        public void TitleMenuShowsAndExitQuits()
        {
            var (code, output) = GameRun.Play("screen\nclick btnExit\nwait 3\nscreen\n", 600);
            Assert.Equal(0, code);
            Assert.Contains("OpenUI:UIMain", output);
            Assert.Contains("btnNew", output);
            Assert.DoesNotContain("btnContinue", output);
            Assert.DoesNotContain("[Exception]", output);
        }
    }
}
