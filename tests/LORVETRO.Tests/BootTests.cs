/*
 * Runs the game once through the launcher with a fresh, discarded save directory and checks that
 * the title menu offers new game and exit, with no exception.
 */
using Xunit;

namespace LORVETRO.Tests
{
    public class BootTests
    {
        // 启动：FTMain/FTGame → 状态机 Init → Init_Load → Login → Start → 标题菜单（没有存档时不显示继续）
        [Fact]
        public void BootOpensTitleMenu()
        {
            var (code, output) = GameRun.Play("screen\n", 1);
            Assert.Equal(0, code);
            Assert.Contains("OpenUI:UIMain", output);
            Assert.Contains("btnNew", output);
            Assert.Contains("btnExit", output);
            // No save exists in the new directory, so continue must not appear.
            Assert.DoesNotContain("btnContinue", output);
            Assert.DoesNotContain("[Exception]", output);
        }
    }
}
