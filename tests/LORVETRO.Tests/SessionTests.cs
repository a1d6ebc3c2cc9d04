using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace LORVETRO.Tests
{
    // 标题菜单、设置、按键映射、语言、统计、调试控制台
    public class SessionTests
    {
        static SystemSave ReadSystemSave(string saveDir)
        {
            using (FileStream fs = File.OpenRead(Path.Combine(saveDir, "SaveDir", "System.gsave")))
            {
                return (SystemSave)new BinaryFormatter().Deserialize(fs);
            }
        }

        static int Count(string text, string part)
        {
            return text.Split(part).Length - 1;
        }

        // A1：退出按钮弹出确认框，确认后程序结束（确认之后的 screen 不再执行）
        [Fact]
        public void ExitConfirmQuits()
        {
            var (code, output) = GameRun.Play("click btnExit\nwait 3\nscreen\nclick btnConfirm\nwait 4\nscreen\n", 6000);
            Assert.Equal(0, code);
            Assert.Contains("OpenUI:UIGlobalTip", output);
            Assert.Contains("describeLabel \"是否退出游戏\"", output);
            Assert.Contains("UIButton(Clone) \"确认\"", output);
            Assert.Equal(1, Count(output, "UI_Root(Clone)"));
            Assert.DoesNotContain("[Exception]", output);
        }

        // A1：取消只关闭确认框
        [Fact]
        public void ExitCancelStays()
        {
            var (_, output) = GameRun.Play("click btnExit\nwait 3\nclick btnCancle\nwait 4\nscreen\n", 10);
            Assert.Contains("CloseUI:UIGlobalTip", output);
            Assert.DoesNotContain("UIDescribe", output);
            Assert.Contains("Label \"退出游戏\"", output);
        }

        // A5：设置界面切换显示伤害，关闭时写系统存档
        [Fact]
        public void SettingsCloseSavesSystem()
        {
            string dir = GameRun.NewSaveDir();
            var (_, output) = GameRun.Play("click btnSetting\nwait 3\nscreen\nclick harm\nwait 2\nclick closeBtn\nwait 5\n", 10, dir);
            Assert.Contains("OpenUI:UISetUp", output);
            Assert.Contains("label \"显示伤害数值\"", output);
            Assert.Contains("自动游戏存档成功", output);
            Assert.Contains("CloseUI:UISetUp", output);
            Assert.True(ReadSystemSave(dir).showHarm);
            Assert.DoesNotContain("[Exception]", output);
        }

        // A5：背景音乐的音量滑条拖到 0.3（音量 0.6），关闭设置时写进系统存档；重启后滑条仍是 0.3
        [Fact]
        public void VolumeDragKeptAfterRestart()
        {
            string dir = GameRun.NewSaveDir();
            GameRun.Play("click btnSetting\nwait 3\ndrag bgm/slider 0.3\nwait 2\nclick closeBtn\nwait 5\n", 10, dir);
            Assert.Equal(0.6f, ReadSystemSave(dir).volumeBgm, 3);

            var (_, output) = GameRun.Play("click btnSetting\nwait 3\nscreen\n", 10, dir);
            Assert.Contains("bgm\n          label \"背景音乐\"\n          slider\n            bg\n            fg\n          value \"0.3\"", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        // A6：交互键改成 F（时停换到 E），存进系统存档；恢复默认后回到 E
        [Fact]
        public void KeyMapChangeAndReset()
        {
            string dir = GameRun.NewSaveDir();
            string input = "click btnSetting\nwait 3\nclick keyMapBtn\nwait 4\nclick 交互Popup\nwait 1\nclick F\nwait 3\nscreen\n"
                + "click closeBtn\nwait 3\n";
            var (_, output) = GameRun.Play(input, 10, dir);
            Assert.Contains("mapF \"交互\"", output);
            Assert.Contains("mapE \"时停\"", output);
            SystemSave save = ReadSystemSave(dir);
            Assert.Equal(EKeyMapKB.F, save.keyMapKBDic[EKeyMapFunction.交互]);
            Assert.Equal(EKeyMapKB.E, save.keyMapKBDic[EKeyMapFunction.时停]);

            (_, output) = GameRun.Play("click btnSetting\nwait 3\nclick keyMapBtn\nwait 4\nclick keyMapResettingBtn\nwait 4\nscreen\nclick closeBtn\nwait 3\n", 10, dir);
            Assert.Contains("mapE \"交互\"", output);
            Assert.Equal(EKeyMapKB.E, ReadSystemSave(dir).keyMapKBDic[EKeyMapFunction.交互]);
            Assert.DoesNotContain("[Exception]", output);
        }

        // A7：换成英语后标题与设置的文字随之改变，重启后仍是英语
        [Fact]
        public void LanguageSwitchChangesLabels()
        {
            string dir = GameRun.NewSaveDir();
            var (_, output) = GameRun.Play("click btnSetting\nwait 3\nclick languagePopup\nwait 1\nclick 英语\nwait 3\nscreen\nclick closeBtn\nwait 3\n", 10, dir);
            Assert.Contains("Label \"New Game\"", output);
            Assert.Contains("label \"[b]System[/b]\"", output);
            Assert.Contains("label \"Language\"", output);
            Assert.DoesNotContain("[Exception]", output);

            (_, output) = GameRun.Play("screen\n", 10, dir);
            Assert.Contains("Label \"Quit Game\"", output);
        }

        // A7：换成日语、繁体中文后标题与设置显示该语言的文字（JaJP_Normal、ZhCHT_Normal）
        [Theory]
        [InlineData("日语", "ニューゲーム", "ゲーム終了", "言語", "日本語")]
        [InlineData("繁体中文", "新遊戲", "退出遊戲", "語言", "繁體中文")]
        public void TitleInJapaneseAndTraditionalChinese(string item, string newGame, string exit, string language, string chosen)
        {
            var (_, output) = GameRun.Play("click btnSetting\nwait 3\nclick languagePopup\nwait 1\nclick " + item + "\nwait 3\nscreen\n", 10);
            Assert.Contains("Label \"" + newGame + "\"", output);
            Assert.Contains("Label \"" + exit + "\"", output);
            Assert.Contains("label \"" + language + "\"", output);
            Assert.Contains("languagePopup \"" + chosen + "\"", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        // A7：日语、英语里凡妮莎的对白与选项是该语言的文字，选“听听看”后剧情走到教程演出（英语整句显示）
        [Theory]
        [InlineData("日语", "ヴァニサ", "ハンター、港のほうから新しい依頼が来てるわ。", "1.聞かせてくれ")]
        [InlineData("英语", "Vanessa", "Hunter, a new request has come in from the harbor.", "1.Tell me more")]
        public void VanessasDialogInJapaneseAndEnglish(string item, string name, string line, string option)
        {
            string input = "click btnSetting\nwait 3\nclick languagePopup\nwait 1\nclick " + item + "\nwait 3\nkey Escape\nwait 5\nclick btnNew\nwait 400\n"
                + string.Concat(Enumerable.Repeat("key A\nwait 1\n", 30)) + "wait 10\nkey E\nwait 320\nscreen\nkey S\nwait 2\nkey E\nwait 150\nkey E\nwait 100\nkey E\nwait 100\n";
            var (_, output) = GameRun.Play(input, 10);
            Assert.Contains("Name \"[b]" + name + "[/b]\"", output);
            Assert.Contains("Text \"" + line + "\"", output);
            Assert.Contains("text \"" + option + "\"", output);
            Assert.Contains("读取演出文件：Movies/故事/凡妮莎教程.gmov", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        // A8：没有存档时，死亡界面的“读取游戏”开始新游戏，死亡界面关闭，只剩新游戏的 UIGame 与 UIMiniMap
        [Fact]
        public void GameOverWithoutSaveLeavesOnlyNewGame()
        {
            string input = "click btnNew\nwait 400\nkey RightShift\nwait 2\nclick 展示UI功能入口\nwait 2\nclick 打开死亡UI\nwait 2\nkey RightShift\nwait 90\n"
                + "click loadBtn\nwait 300\nscreen\n";
            var (_, output) = GameRun.Play(input, 10);
            string after = output.Substring(output.IndexOf("OpenUI:UIGameOver"));
            Assert.Contains("读取演出文件：Movies/序章-演出/序章-开场.gmov", after);
            string ui = after.Substring(after.LastIndexOf("UI_Root(Clone)\n"));
            ui = ui.Substring(0, ui.IndexOf("\nFlipService"));
            Assert.Equal(new[] { "UICamera", "FadeScene(Clone)", "UIGame", "UIMiniMap" },
                ui.Split('\n').Where(l => l.StartsWith("  ") && l[2] != ' ').Select(l => l.Trim()));
            Assert.DoesNotContain("[Exception]", output);
        }

        // A10：统计只在 EnableTest 时写出；正常版本退出时不写
        [Fact]
        public void StatisticsNotWrittenWithoutTestMode()
        {
            string dir = GameRun.NewSaveDir();
            var (_, output) = GameRun.Play("click btnExit\nwait 3\nclick btnConfirm\nwait 3\n", 6000, dir);
            Assert.DoesNotContain("保存统计数据", output);
            Assert.Empty(Directory.GetFiles(dir, "*.gstats", SearchOption.AllDirectories));
        }

        // G2：控制台命令 ui/gm/home 与未知命令
        [Fact]
        public void ConsoleAnswersCommands()
        {
            var (_, output) = GameRun.Play("ui UISetUp\nwait 3\nscreen\ngm\nfoo\nhome\nwait 200\nscreen\n", 10);
            Assert.Contains("OpenUI:UISetUp", output);
            Assert.Contains("closeBtn", output);
            Assert.Contains("设置GM命令参数不对", output);
            Assert.Contains("未知命令：foo", output);
            Assert.Equal(2, Count(output, "OpenUI:UIMain"));
            Assert.DoesNotContain("格式错误", output);
            Assert.DoesNotContain("[Exception]", output);
        }
    }
}
