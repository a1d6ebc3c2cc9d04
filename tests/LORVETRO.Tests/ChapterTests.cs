using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Xunit;

namespace LORVETRO.Tests
{
    // 章节：接受凡妮莎的委托后再与她交互，播放序章结束演出（可跳过），进入第一章；休息界面的睡觉
    public class ChapterTests
    {
        const string NewGame = "click btnNew\nwait 400\n";
        // 与凡妮莎交互，选“听听看”接受委托，读完对白，关掉教程
        const string Accept = "key E\nwait 200\nkey S\nwait 2\nkey E\nwait 90\nkey E\nwait 60\nkey E\nwait 60\nclick return\nwait 10\n";
        // 回到标题，退出游戏并确认（写入系统存档）
        const string HomeAndExit = "home\nwait 120\nclick btnExit\nwait 3\nclick btnConfirm\nwait 5\n";

        // 每帧按一次：连续的帧里一直按住
        static string Repeat(string line, int count)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                sb.Append(line);
            }
            return sb.ToString();
        }

        // 向左走到凡妮莎身边
        static readonly string WalkToVanessa = Repeat("key A\nwait 1\n", 30) + "wait 10\n";

        // B3：序章结束演出的“进入下一章”：第一章的任务载入（HUD 主线“前往下水道”），演出后自动存档，存档在第一章
        [Fact]
        public void PrologueEndMovieEntersChapterOneAndSaves()
        {
            string dir = GameRun.NewSaveDir();
            var (_, output) = GameRun.Play(NewGame + WalkToVanessa + Accept + "key E\nwait 400\nscreen\n" + HomeAndExit, 10, dir);
            Assert.Contains("读取演出文件：Movies/序章-演出/序章-结束.gmov", output);
            Assert.Contains("任务命中：模糊世界中的人们/第一章开始", output);
            Assert.Contains("taskText \"前往下水道\"", output);
            Assert.Contains("默认存档设置，初始房间", output);
            Assert.DoesNotContain("[Exception]", output);
            using (FileStream fs = File.OpenRead(Path.Combine(dir, "SaveDir", "System.gsave")))
            {
                SystemSave system = (SystemSave)new BinaryFormatter().Deserialize(fs);
                Assert.Equal(EChapter.第一章, system.defaultSave.currentChapter);
            }
        }

        // B3：序章里的存档读回后，序章的流程还在（序章的流程文件是 flowOverture）：再与凡妮莎交互播放序章结束演出
        [Fact]
        public void PrologueSaveKeepsPrologueFlow()
        {
            string dir = GameRun.NewSaveDir();
            GameRun.Play(NewGame + WalkToVanessa + Accept + "key RightShift\nwait 2\nclick 自动存档\nwait 5\nkey RightShift\nwait 2\n" + HomeAndExit, 10, dir);
            string load = "click btnContinue\nwait 10\nkey Return\nwait 3\nclick btnConfirm\nwait 400\n";
            var (_, output) = GameRun.Play(load + WalkToVanessa + "key E\nwait 60\n", 10, dir);
            Assert.DoesNotContain("流程不存在", output);
            Assert.Contains("读取演出文件：Movies/序章-演出/序章-结束.gmov", output);
        }

        // B1：演出中按住空格 1 秒跳过：4 秒的镜头移动没走完，跳过提示就关闭，演出直接做完结尾（进入第一章）
        [Fact]
        public void HoldingSpaceSkipsMovie()
        {
            var (_, output) = GameRun.Play(NewGame + WalkToVanessa + Accept + "key E\nwait 20\n" + Repeat("key Space\nwait 1\n", 70) + "wait 20\nscreen\n", 10);
            int open = output.IndexOf("OpenUI:UIInstruction");
            int skip = output.IndexOf("CloseUI:UIInstruction");
            Assert.True(open > 0 && skip > open);
            Assert.Contains("taskText \"前往下水道\"", output.Substring(skip));
            Assert.DoesNotContain("[Exception]", output);
        }

        // F2：睡觉：淡入黑屏，播放睡眠演出，淡出后交还控制（能走到凡妮莎身边与她交互）
        [Fact]
        public void SleepFadesBackAndReturnsControl()
        {
            var (_, output) = GameRun.Play(NewGame + "ui UISleep\nwait 30\nkey S\nwait 2\nkey Return\nwait 120\n" + WalkToVanessa + "key E\nwait 60\n", 10);
            int movie = output.IndexOf("读取演出文件：Movies/熏香演出/睡眠.gmov");
            Assert.True(movie > 0);
            int fadeIn = output.IndexOf("屏幕淡入", movie);
            Assert.True(fadeIn > 0 && output.IndexOf("屏幕淡出", fadeIn) > 0);
            Assert.True(output.IndexOf("读取演出文件：Movies/故事/凡妮莎委托.gmov") > movie);
            Assert.DoesNotContain("[Exception]", output);
        }
    }
}
