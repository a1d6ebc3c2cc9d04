using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace LORVETRO.Tests
{
    public class SavesTests
    {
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

        // A8：死亡界面（调试面板打开）显示死因，“返回首页”回到标题
        [Fact]
        public void GameOverHomeReturnsToTitle()
        {
            string input = "click btnNew\nwait 200\nkey RightShift\nwait 2\nclick 展示UI功能入口\nwait 2\nclick 打开死亡UI\nwait 60\nscreen\nclick homeBtn\nwait 120\n";
            var (_, output) = GameRun.Play(input, 10);
            Assert.Contains("Info \"失败\"", output);
            Assert.Contains("Content \"死于xxx攻击\"", output);
            Assert.Contains("UIButton(Clone) \"读取游戏\"", output);
            Assert.Contains("UIButton(Clone) \"返回首页\"", output);
            int closed = output.IndexOf("CloseUI:UIGameOver");
            Assert.True(closed > 0);
            Assert.Contains("OpenUI:UIMain", output.Substring(closed));
        }
    }
}
