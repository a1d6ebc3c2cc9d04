/*
 * Covers the title screen and settings across separate runs that share one save directory. A first
 * run changes something, then the test reads the system save file or starts a second run to see
 * the change kept. Screen dumps are split on UI_Root(Clone) or cut at known UI names to compare
 * states in order. It also checks the exit dialog, language switching for UI and dialog text, the
 * game-over screen without a save, and console commands.
 */
using System.IO;
using System.Linq;
using Xunit;
using static LORVETRO.Tests.GameRun;

namespace LORVETRO.Tests
{
    // 标题菜单、设置、按键映射、语言、统计、调试控制台
    public class SessionTests : GameTest
    {
        // 退出按钮弹出确认框，取消只关闭确认框；再退出并确认，程序结束（确认之后的 screen 不再执行）；正常版本退出时不写统计（只在 EnableTest 时写）
        [Fact]
        public void ExitAsksAndQuitsWithoutStatistics()
        {
            string dir = NewSaveDir();
            // Three screen commands are given but only two dumps are expected. The one after the
            // final confirm never runs because the program has ended, and the exit code is still
            // 0.
            var (code, output) = Play("click btnExit\nwait 3\nclick btnCancle\nwait 4\nscreen\nclick btnExit\nwait 3\nscreen\nclick btnConfirm\nwait 4\nscreen\n", 6000, dir);
            Assert.Equal(0, code);
            Assert.Equal(2, Count(output, "UI_Root(Clone)"));
            // Text before the last tip opening covers the cancelled attempt. That dialog must have
            // closed, and only the exit label may appear there, with no description panel.
            string cancelled = output.Substring(0, output.LastIndexOf("OpenUI:UIGlobalTip"));
            Assert.Contains("CloseUI:UIGlobalTip", cancelled);
            Assert.DoesNotContain("UIDescribe", cancelled);
            Assert.Contains("Label \"退出游戏\"", cancelled);
            Assert.Contains("describeLabel \"是否退出游戏\"", output);
            Assert.Contains("UIButton(Clone) \"确认\"", output);
            Assert.DoesNotContain("保存统计数据", output);
            Assert.Empty(Directory.GetFiles(dir, "*.gstats", SearchOption.AllDirectories));
            Assert.DoesNotContain("[Exception]", output);
        }

        // 设置界面切换显示伤害，背景音乐的音量滑条拖到 0.3（音量 0.6），音效拖到右端 1（音量 2），关闭时写系统存档；
        // 重启后滑条仍是 0.3 和 1，数字照常显示
        [Fact]
        public void SettingsSavedOnCloseAndKeptAfterRestart()
        {
            string dir = NewSaveDir();
            // The stored volume is twice the slider position here: 0.3 is saved as 0.6 and 1 as 2.
            // The ReadSave checks compare these to three decimal places.
            var (_, output) = Play("click btnSetting\nwait 3\nscreen\nclick harm\nwait 2\ndrag bgm/slider 0.3\nwait 2\ndrag effect/slider 1\nwait 2\nclick closeBtn\nwait 5\n", 10, dir);
            Assert.Contains("OpenUI:UISetUp", output);
            Assert.Contains("label \"显示伤害数值\"", output);
            Assert.Contains("自动游戏存档成功", output);
            Assert.Contains("CloseUI:UISetUp", output);
            SystemSave save = ReadSave<SystemSave>(dir, "System");
            Assert.True(save.showHarm);
            Assert.Equal(0.6f, save.volumeBgm, 3);
            Assert.Equal(2f, save.volumeEffect, 3);

            (_, output) = Play("click btnSetting\nwait 3\nscreen\n", 10, dir);
            // After the restart the dumps show slider values 0.3 and 1.0, not the stored volumes
            // 0.6 and 2.
            Assert.Contains("bgm\n          label \"背景音乐\"\n          slider\n            bg\n            fg\n          value \"0.3\"", output);
            Assert.Contains("effect\n          label \"音效\"\n          slider\n            bg\n            fg\n          value \"1.0\"", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        // 交互键改成 F（时停换到 E），存进系统存档；恢复默认后回到 E
        [Fact]
        public void KeyMapChangeAndReset()
        {
            string dir = NewSaveDir();
            string input = "click btnSetting\nwait 3\nclick keyMapBtn\nwait 4\nclick 交互Popup\nwait 1\nclick F\nwait 3\nscreen\n"
                + "click closeBtn\nwait 3\n";
            var (_, output) = Play(input, 10, dir);
            Assert.Contains("mapF \"交互\"", output);
            Assert.Contains("mapE \"时停\"", output);
            // Both mappings are checked in the saved dictionary as well as on screen. The file is
            // read after closeBtn, so closing the settings is what must have written it.
            SystemSave save = ReadSave<SystemSave>(dir, "System");
            Assert.Equal(EKeyMapKB.F, save.keyMapKBDic[EKeyMapFunction.交互]);
            Assert.Equal(EKeyMapKB.E, save.keyMapKBDic[EKeyMapFunction.时停]);

            (_, output) = Play("click btnSetting\nwait 3\nclick keyMapBtn\nwait 4\nclick keyMapResettingBtn\nwait 4\nscreen\nclick closeBtn\nwait 3\n", 10, dir);
            Assert.Contains("mapE \"交互\"", output);
            Assert.Equal(EKeyMapKB.E, ReadSave<SystemSave>(dir, "System").keyMapKBDic[EKeyMapFunction.交互]);
            Assert.DoesNotContain("[Exception]", output);
        }

        // 换成日语、繁体中文、英语（语言列表的项显示当前语言的名字）后标题与设置显示该语言的文字，重启后仍是英语
        [Fact]
        public void LanguageSwitchChangesLabels()
        {
            string dir = NewSaveDir();
            string choose = "click languagePopup\nwait 1\nclick {0}\nwait 3\nscreen\n";
            var (_, output) = Play("click btnSetting\nwait 3\n" + string.Format(choose, "日语") + string.Format(choose, "繁体字中国語") + string.Format(choose, "英語")
                + "click closeBtn\nwait 3\n", 10, dir);
            // Each choose ends with a screen, giving three dumps. Splitting on the root line makes
            // screens[1] to [3] the Japanese, Traditional Chinese and English states in that
            // order.
            string[] screens = output.Split("UI_Root(Clone)\n");
            Assert.Contains("Label \"ニューゲーム\"", screens[1]);
            Assert.Contains("label \"言語\"", screens[1]);
            Assert.Contains("languagePopup \"日本語\"", screens[1]);
            Assert.Contains("Label \"退出遊戲\"", screens[2]);
            Assert.Contains("label \"語言\"", screens[2]);
            Assert.Contains("Label \"New Game\"", screens[3]);
            Assert.Contains("label \"[b]System[/b]\"", screens[3]);
            Assert.Contains("label \"Language\"", screens[3]);
            Assert.DoesNotContain("[Exception]", output);

            (_, output) = Play("screen\n", 10, dir);
            Assert.Contains("Label \"Quit Game\"", output);
        }

        // 日语、英语里凡妮莎的对白与选项是该语言的文字，选“听听看”后剧情走到教程演出（日语逐字显示，英语整句显示）
        [Theory]
        [InlineData("日语", "ヴァニサ", "ハンター、港のほうから新しい依頼が来てるわ。", "1.聞かせてくれ")]
        [InlineData("英语", "Vanessa", "Hunter, a new request has come in from the harbor.", "1.Tell me more")]
        public void VanessasDialogInJapaneseAndEnglish(string item, string name, string line, string option)
        {
            // The language is set before NewGame, and the menu is left with Escape. The S and E
            // presses then pick the first option and step through the dialog until the tutorial
            // movie loads.
            string input = "click btnSetting\nwait 3\nclick languagePopup\nwait 1\nclick " + item + "\nwait 3\nkey Escape\nwait 5\n" + NewGame
                + WalkToVanessa + "key E\nwait 320\nscreen\nkey S\nwait 2\nkey E\nwait 150\nkey E\nwait 100\nkey E\nwait 100\n";
            var (_, output) = Play(input, 10);
            Assert.Contains("Name \"[b]" + name + "[/b]\"", output);
            Assert.Contains("Text \"" + line + "\"", output);
            Assert.Contains("text \"" + option + "\"", output);
            Assert.Contains("读取演出文件：Movies/故事/凡妮莎教程.gmov", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        // 没有存档时，死亡界面（调试面板打开）的“读取游戏”开始新游戏，死亡界面关闭，只剩新游戏的 UIGame 与 UIMiniMap；
        // 再打开死亡界面，“返回首页”回到标题
        [Fact]
        public void GameOverWithoutSaveStartsNewGameAndGoesHome()
        {
            string gameOver = "click 打开死亡UI\nwait 2\nkey RightShift\nwait 90\n";
            var (_, output) = Play(NewGame + DebugUI + gameOver + "click loadBtn\nwait 300\nscreen\nkey RightShift\nwait 2\n" + gameOver + "click homeBtn\nwait 200\n", 10);
            // Everything from the first game-over screen on must include the prologue movie, which
            // shows that loadBtn began a new game.
            string after = output.Substring(output.IndexOf("OpenUI:UIGameOver"));
            Assert.Contains("读取演出文件：Movies/序章-演出/序章-开场.gmov", after);
            // The last root dump is cut at FlipService. Only its direct children are kept: lines
            // indented two spaces whose third character is not a space. These must be exactly the
            // four listed, so no game-over screen may remain.
            string ui = after.Substring(after.LastIndexOf("UI_Root(Clone)\n"));
            ui = ui.Substring(0, ui.IndexOf("\nFlipService"));
            Assert.Equal(new[] { "UICamera", "FadeScene(Clone)", "UIGame", "UIMiniMap" },
                ui.Split('\n').Where(l => l.StartsWith("  ") && l[2] != ' ').Select(l => l.Trim()));
            // After the last game-over screen closes, homeBtn must have opened the title UI.
            Assert.Contains("OpenUI:UIMain", output.Substring(output.LastIndexOf("CloseUI:UIGameOver")));
            Assert.DoesNotContain("[Exception]", output);
        }

        // 控制台命令 ui/gm/home 与未知命令
        [Fact]
        public void ConsoleAnswersCommands()
        {
            // gm with no argument reports a parameter error and foo is reported unknown. home adds
            // a title opening, making exactly two UIMain openings in the run.
            var (_, output) = Play("ui UISetUp\nwait 3\nscreen\ngm\nfoo\nhome\nwait 200\nscreen\n", 10);
            Assert.Contains("OpenUI:UISetUp", output);
            Assert.Contains("closeBtn", output);
            Assert.Contains("设置GM命令参数不对", output);
            Assert.Contains("未知命令：foo", output);
            Assert.Equal(2, Count(output, "OpenUI:UIMain"));
            // No command in this input may produce a format-error line.
            Assert.DoesNotContain("格式错误", output);
            Assert.DoesNotContain("[Exception]", output);
        }
    }
}
