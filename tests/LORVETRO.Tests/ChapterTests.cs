/*
 * Drives the prologue's end through the launcher. Each test starts a new game, walks to Vanessa
 * and accepts her request, then interacts again to play the end movie. It checks the log for
 * chapter one's task, the save, or the skip. Save directories come from GameTest, which deletes
 * them after each test.
 */
using Xunit;
using static LORVETRO.Tests.GameRun;

namespace LORVETRO.Tests
{
    // 章节：接受凡妮莎的委托后再与她交互，播放序章结束演出（可跳过），进入第一章
    public class ChapterTests : GameTest
    {
        // 序章结束演出的“进入下一章”：第一章的任务载入（HUD 主线“前往下水道”），演出后自动存档，存档在第一章
        [Fact]
        public void PrologueEndMovieEntersChapterOneAndSaves()
        {
            // Inside this class the simple name NewSaveDir finds GameTest's inherited method
            // before the using static import of GameRun, so the directory is tracked and deleted.
            string dir = NewSaveDir();
            var (_, output) = Play(NewGame + WalkToVanessa + Accept + "key E\nwait 400\nscreen\n" + HomeAndExit, 10, dir);
            Assert.Contains("读取演出文件：Movies/序章-演出/序章-结束.gmov", output);
            Assert.Contains("任务命中：模糊世界中的人们/第一章开始", output);
            Assert.Contains("taskText \"前往下水道\"", output);
            Assert.Contains("默认存档设置，初始房间", output);
            Assert.DoesNotContain("[Exception]", output);
            // The directory was passed in, so Play keeps it and the System save can be read in
            // this process after the run.
            Assert.Equal(EChapter.第一章, ReadSave<SystemSave>(dir, "System").defaultSave.currentChapter);
        }

        // 序章里的存档读回后，序章的流程还在（序章的流程文件是 flowOverture）：再与凡妮莎交互播放序章结束演出
        [Fact]
        public void PrologueSaveKeepsPrologueFlow()
        {
            string dir = NewSaveDir();
            Play(NewGame + WalkToVanessa + Accept + "key RightShift\nwait 2\nclick 自动存档\nwait 5\nkey RightShift\nwait 2\n" + HomeAndExit, 10, dir);
            // The second run reuses the first run's directory, so Load starts from the save that
            // run left there.
            var (_, output) = Play(Load + WalkToVanessa + "key E\nwait 60\n", 10, dir);
            Assert.DoesNotContain("流程不存在", output);
            Assert.Contains("读取演出文件：Movies/序章-演出/序章-结束.gmov", output);
        }

        // 演出中按住空格 1 秒跳过：4 秒的镜头移动没走完，跳过提示就关闭，演出直接做完结尾（进入第一章）
        [Fact]
        public void HoldingSpaceSkipsMovie()
        {
            var (_, output) = Play(NewGame + WalkToVanessa + Accept + "key E\nwait 20\n" + Repeat("key Space\nwait 1\n", 70) + "wait 20\nscreen\n", 10);
            int open = output.IndexOf("OpenUI:UIInstruction");
            int skip = output.IndexOf("CloseUI:UIInstruction");
            // The instruction UI must open and then close. The chapter one task text is looked for
            // only after the close.
            Assert.True(open > 0 && skip > open);
            Assert.Contains("taskText \"前往下水道\"", output.Substring(skip));
            Assert.DoesNotContain("[Exception]", output);
        }
    }
}
