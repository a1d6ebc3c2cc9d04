/*
 * Builds save directories on disk, then starts the game against them and checks the title and save
 * screens. One test serializes a system save directly with BinaryFormatter, so the directory holds
 * both an automatic and a manual save. Others create saves by playing one run and read them back
 * in a second run on the same directory. The last test checks that an achievement is logged once
 * and that its platform unlock fails.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;
using static LORVETRO.Tests.GameRun;

namespace LORVETRO.Tests
{
    public class SavesTests : GameTest
    {
        // 存档目录里有一个自动存档（系统存档里）和一个较新的手动存档（1号位）：标题出现“继续游戏”，打开读档界面列出两者，确认键询问是否读取
        [Fact]
        public void ContinueListsSavesAndAsksToLoad()
        {
            string dir = SaveDir(change: s => s.saveInfo.name = "去码头");
            SaveData auto = new SaveData();
            auto.saveInfo = new SaveFileInfo(0, ESavetype.自动存档, EGameMap.None) { time = DateTime.Now.AddHours(-1) };
            // Only defaultSave is set on the SystemSave. It is written as System.gsave beside the
            // manual save that SaveDir created.
            using (FileStream fs = File.Create(Path.Combine(dir, "SaveDir", "System.gsave")))
            {
                new BinaryFormatter().Serialize(fs, new SystemSave { defaultSave = auto });
            }
            var (_, output) = Play("screen\nclick btnContinue\nwait 10\nscreen\nkey Return\nwait 3\nscreen\n", 10, dir);
            Assert.Contains("btnContinue", output);
            Assert.Contains("OpenUI:UISave", output);
            Assert.Contains("label \"[b]读取游戏[/b]\"", output);
            Assert.Contains("savetype \"[b]自动存档[/b]\"", output);
            Assert.Contains("savetype \"[b]手动存档[/b]\"", output);
            Assert.Contains("name \"[b]去码头[/b]\"", output);
            Assert.Contains("describeLabel \"是否读取存档\"", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        // 手动存档 + 读档：游戏中存档，下次启动从标题“继续游戏”读取，回到存档时的地图；演出创建的凡妮莎（已开放的 NPC）随地图一起恢复
        [Fact]
        public void ManualSaveLoadsFromTitle()
        {
            string dir = NewSaveDir();
            var (_, saving) = Play(NewGame + DebugUI + "click 打开存档UI\nwait 10\nkey Return\nwait 3\nclick btnConfirm\nwait 30\n", 10, dir);
            Assert.Contains("OpenUI:UIAnimationSave", saving);
            Assert.Contains("手动游戏存档成功", saving);
            // The first run must leave Manual.gsave behind. The second run starts a fresh process
            // on the same directory, so whatever it shows came from that file.
            Assert.True(File.Exists(Path.Combine(dir, "SaveDir", "Manual.gsave")));

            var (_, output) = Play(Load + "screen\n", 10, dir);
            // Only output after the save screen closes is checked, so a map or NPC created before
            // loading cannot satisfy the assertions.
            int load = output.IndexOf("CloseUI:UISave");
            Assert.True(load > 0);
            string after = output.Substring(load);
            Assert.Contains("创建地图：初始房间", after);
            Assert.Contains("  希德(Clone)", after);
            Assert.Contains("凡妮莎(Clone)创建", after);
            Assert.Contains("\n  凡妮莎(Clone)", after);
            Assert.DoesNotContain("[Exception]", output);
        }

        // 自动存档 + 系统存档：主城里闲置够久（超过 FTConfig.saveTime，300秒）自动存档，退出游戏时写入系统存档，下次启动可继续
        [Fact]
        public void AutoSaveIsWrittenOnQuit()
        {
            string dir = NewSaveDir();
            // The long wait has to outlast the autosave interval before HomeAndExit quits, because
            // the system save is written at quit.
            var (_, playing) = Play(NewGame + "wait 18100\n" + HomeAndExit, 10, dir);
            Assert.Contains("默认存档设置，初始房间", playing);
            Assert.Contains("自动游戏存档成功", playing);
            Assert.True(File.Exists(Path.Combine(dir, "SaveDir", "System.gsave")));
            Assert.DoesNotContain("[Exception]", playing);

            var (_, output) = Play("click btnContinue\nwait 10\nscreen\n", 10, dir);
            Assert.Contains("savetype \"[b]自动存档[/b]\"", output);
        }

        // 原地转两圈得到成就“原地转圈圈”，只记一次；Steam 没有运行，解锁失败
        [Fact]
        public void SpinningGivesAchievementOnce()
        {
            // turn presses pairs of direction keys in sequence. Each spin is three turns and two
            // spins are played, yet searching from just past the first achievement line must find
            // no other.
            string turn = "key D\nkey W\nwait 1\nkey D\nkey S\nwait 1\nkey A\nkey S\nwait 1\nkey A\nkey W\nwait 1\n";
            string spin = turn + turn + turn + "wait 120\n";
            var (_, output) = Play(NewGame + spin + spin, 10);
            int first = output.IndexOf("获得成就：原地转圈圈");
            Assert.True(first > 0);
            Assert.Equal(-1, output.IndexOf("获得成就：", first + 1));
            Assert.Contains("解锁Steam成就失败：33", output);
        }
    }
}
