using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace LORVETRO.Tests
{
    public class SavesTests
    {
        const string NewGame = "click btnNew\nwait 400\n";
        // 调试面板（右Shift）的 UI 入口
        const string DebugUI = "key RightShift\nwait 2\nclick 展示UI功能入口\nwait 2\n";
        // 在主城里站着不动超过 FTConfig.saveTime（300秒）
        const string IdleForAutoSave = "wait 18100\n";
        // 回到标题，退出游戏并确认
        const string HomeAndExit = "home\nwait 120\nclick btnExit\nwait 3\nclick btnConfirm\nwait 5\n";
        // 读档界面里选中第一个存档，确认读取
        const string LoadFirst = "click btnContinue\nwait 10\nscreen\nkey Return\nwait 3\nclick btnConfirm\nwait 400\nscreen\n";

        // 存档目录里放一个自动存档（系统存档里）和一个较新的手动存档（1号位）
        static string SaveDirWithSaves()
        {
            string dir = GameRun.NewSaveDir();
            Directory.CreateDirectory(Path.Combine(dir, "SaveDir"));
            SaveData auto = new SaveData();
            auto.saveInfo = new SaveFileInfo(0, ESavetype.自动存档, EGameMap.None) { time = DateTime.Now.AddHours(-1) };
            SystemSave system = new SystemSave { defaultSave = auto };
            SaveData manual = new SaveData();
            manual.saveInfo = new SaveFileInfo(1, ESavetype.手动存档, EGameMap.None) { name = "去码头" };
            ManualSave manualSave = new ManualSave();
            manualSave.SetSave(manual);
            Write(Path.Combine(dir, "SaveDir", "System.gsave"), system);
            Write(Path.Combine(dir, "SaveDir", "Manual.gsave"), manualSave);
            return dir;
        }

        static void Write(string path, object data)
        {
            using (FileStream fs = File.Create(path))
            {
                new BinaryFormatter().Serialize(fs, data);
            }
        }

        // A3：有存档时标题出现“继续游戏”，打开读档界面列出自动和手动存档，确认键询问是否读取
        [Fact]
        public void ContinueListsSavesAndAsksToLoad()
        {
            var (_, output) = GameRun.Play("screen\nclick btnContinue\nwait 10\nscreen\nkey Return\nwait 3\nscreen\n", 10, SaveDirWithSaves());
            Assert.Contains("btnContinue", output);
            Assert.Contains("OpenUI:UISave", output);
            Assert.Contains("label \"[b]读取游戏[/b]\"", output);
            Assert.Contains("savetype \"[b]自动存档[/b]\"", output);
            Assert.Contains("savetype \"[b]手动存档[/b]\"", output);
            Assert.Contains("name \"[b]去码头[/b]\"", output);
            Assert.Contains("describeLabel \"是否读取存档\"", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        // A4 手动存档 + A3 读档：游戏中存档，下次启动从标题“继续游戏”读取，回到存档时的地图
        [Fact]
        public void ManualSaveLoadsFromTitle()
        {
            string dir = GameRun.NewSaveDir();
            var (_, saving) = GameRun.Play(NewGame + DebugUI + "click 打开存档UI\nwait 10\nkey Return\nwait 3\nclick btnConfirm\nwait 30\n", 10, dir);
            Assert.Contains("OpenUI:UIAnimationSave", saving);
            Assert.Contains("手动游戏存档成功", saving);
            Assert.True(File.Exists(Path.Combine(dir, "SaveDir", "Manual.gsave")));

            var (_, output) = GameRun.Play(LoadFirst, 10, dir);
            Assert.Contains("btnContinue", output);
            Assert.Contains("savetype \"[b]手动存档[/b]\"", output);
            int load = output.IndexOf("CloseUI:UISave");
            Assert.True(load > 0);
            Assert.Contains("创建地图：初始房间", output.Substring(load));
            Assert.Contains("  希德(Clone)", output.Substring(load));
            Assert.DoesNotContain("[Exception]", output);
        }

        // A4 自动存档 + 系统存档：主城里闲置够久自动存档，退出游戏时写入系统存档，下次启动可继续
        [Fact]
        public void AutoSaveIsWrittenOnQuit()
        {
            string dir = GameRun.NewSaveDir();
            var (_, playing) = GameRun.Play(NewGame + IdleForAutoSave + HomeAndExit, 10, dir);
            Assert.Contains("默认存档设置，初始房间", playing);
            Assert.Contains("自动游戏存档成功", playing);
            Assert.True(File.Exists(Path.Combine(dir, "SaveDir", "System.gsave")));
            Assert.DoesNotContain("[Exception]", playing);

            var (_, output) = GameRun.Play("click btnContinue\nwait 10\nscreen\n", 10, dir);
            Assert.Contains("savetype \"[b]自动存档[/b]\"", output);
        }

        // A9：原地转两圈得到成就“原地转圈圈”，只记一次；Steam 没有运行，解锁失败
        [Fact]
        public void SpinningGivesAchievementOnce()
        {
            string turn = "key D\nkey W\nwait 1\nkey D\nkey S\nwait 1\nkey A\nkey S\nwait 1\nkey A\nkey W\nwait 1\n";
            string spin = turn + turn + turn + "wait 120\n";
            var (_, output) = GameRun.Play(NewGame + spin + spin, 10);
            int first = output.IndexOf("获得成就：原地转圈圈");
            Assert.True(first > 0);
            Assert.Equal(-1, output.IndexOf("获得成就：", first + 1));
            Assert.Contains("解锁Steam成就失败：33", output);
        }
    }
}
