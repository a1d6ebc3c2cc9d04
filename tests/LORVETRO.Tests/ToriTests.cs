using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Xunit;

namespace LORVETRO.Tests
{
    // 托莉（时灵）：时停与刻、托莉的技能
    public class ToriTests
    {
        // 读 1 号手动存档：标题“继续游戏”→ 读档界面确认 → 进入地图
        const string Load = "click btnContinue\nwait 10\nkey Return\nwait 3\nclick btnConfirm\nwait 200\nwait 200\n";

        // 从初始房间走到铁门（D 键向右 40 帧），E 键进副本关卡1_3，关掉时停引导
        static string ToDungeon()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < 40; i++)
            {
                sb.Append("key D\nwait 1\n");
            }
            sb.Append("wait 10\nkey E\nwait 260\nclick return\n");
            return sb.ToString();
        }

        // 存档目录里放一个手动存档：希德和托莉（红莲）在初始房间，时停已开放（剧情里由演出“开放时停技能”打开），有 1 个时停点；
        // fuYe 时浮叶风格也已解锁
        static string SaveDirWithTori(bool fuYe = false)
        {
            string dir = GameRun.NewSaveDir();
            Directory.CreateDirectory(Path.Combine(dir, "SaveDir"));
            UnityEngine.Host.DataPath = GameRun.DataDir;
            FTConfig.Init();
            SaveData save = new SaveData();
            save.OpenCharacter(1);
            save.OpenCharacter(2);
            if (fuYe)
            {
                save.OpenCharacter(51);
            }
            save.currentDay = 1;
            save.currentTimePeriod = ETimePeriod.白天;
            save.currentShiLingId = EPlayerId.红莲;
            save.openData.openTimeStop = true;
            save.playerData.stopTimeCount = 1;
            save.playerData.stopTimeMax = 1;
            save.originMapData = new TempMapData(EGameMap.初始房间);
            save.originMapData.roleList.Add(new TempRoleData { characterId = 1, pos = new SVector3(0, 0, 0) });
            save.originMapData.roleList.Add(new TempRoleData { characterId = 2, pos = new SVector3(1, 0, 0) });
            save.saveInfo = new SaveFileInfo(1, ESavetype.手动存档, EGameMap.初始房间) { name = "托莉" };
            ManualSave manual = new ManualSave();
            manual.SetSave(save);
            using (FileStream fs = File.Create(Path.Combine(dir, "SaveDir", "Manual.gsave")))
            {
                new BinaryFormatter().Serialize(fs, manual);
            }
            return dir;
        }

        // E2：副本里按 F 时停：敌人静止，用掉时停点（刻），连击数显示；右键托莉用飞燕冲向史莱姆，
        // 时停中伤害攒着，时停结束后史莱姆死于托莉
        [Fact]
        public void TimeStopAndToriFeiYan()
        {
            string input = Load + ToDungeon() + "wait 170\nkey F\nwait 120\nkey Mouse1\nwait 60\nscreen\nwait 600\n";
            var (_, output) = GameRun.Play(input, 10, SaveDirWithTori());
            Assert.Contains("创建地图：关卡1_3", output);
            int start = output.IndexOf("-----------------时停开始");
            int end = output.IndexOf("-----------------时停结束");
            Assert.True(start > 0 && end > start);
            Assert.Contains("史莱姆1切换到AI状态-静止", output.Substring(0, start));
            string during = output.Substring(start, end - start);
            Assert.Contains("红莲(Clone)切换到飞燕状态", during);
            Assert.Matches("史莱姆\\d正面被红莲\\(Clone\\)攻击", during);
            Assert.DoesNotContain("死亡", during);
            Assert.Contains("gridRight\n          0\n      illustration\n      hitNum\n", during);
            Assert.Matches("史莱姆\\d死亡，死于红莲", output.Substring(end));
            Assert.DoesNotContain("[Exception]", output.Substring(output.IndexOf("读档")));
        }

        // D2：角色界面托莉页签的风格按钮：红莲换成浮叶（地图里的托莉换成浮叶和她的刀偶），再换回红莲
        [Fact]
        public void RoleScreenSwitchesToriStyle()
        {
            string input = Load + "key Escape\nwait 10\nclick RoleBtn\nwait 30\nclick 红莲\nwait 10\nclick styleBtn\nwait 30\nscreen\nclick styleBtn\nwait 30\nscreen\n";
            var (_, output) = GameRun.Play(input, 10, SaveDirWithTori(true));
            int back = output.LastIndexOf("UI_Root(Clone)\n");
            string fuYe = output.Substring(0, back);
            Assert.Contains("\n  浮叶(Clone)\n", fuYe);
            Assert.Contains("        浮叶刀偶(Clone)\n", fuYe);
            Assert.DoesNotContain("\n  红莲(Clone)\n", fuYe.Substring(fuYe.LastIndexOf("UI_Root(Clone)\n")));
            Assert.Contains("\n  红莲(Clone)\n", output.Substring(back));
            Assert.DoesNotContain("\n  浮叶(Clone)\n", output.Substring(back));
            Assert.DoesNotContain("[Exception]", output.Substring(output.IndexOf("OpenUI:UIRole")));
        }
    }
}
