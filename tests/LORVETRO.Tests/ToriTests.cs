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

        // 存档目录里放一个手动存档：希德和托莉（红莲）在初始房间，时停已开放，有 1 个时停点；fuYe 时浮叶风格也已解锁
        // （剧情带来的托莉没有时停点：时停点要在战斗里攒满刻才有）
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

        // E2、B1、B3：第一章第一次进关卡1_3，任务“前往下水道”完成：托莉加入并跟随希德，演出开放时停，QTE 提示按时停键，
        // 游戏停在 QTE 上；按 F 时停（史莱姆静止），时停结束后托莉继续跟随
        [Fact]
        public void StoryBringsToriAndFStopsTime()
        {
            var (_, output) = GameRun.Play(GameRun.ToriJoins + "wait 60\nscreen\nkey F\nwait 200\n", 10);
            int join = output.IndexOf("任务命中：模糊世界中的人们/前往下水道");
            Assert.True(join > 0);
            Assert.Matches("读取演出文件：Movies/故事/托莉加入.gmov\n(.*\n)*红莲\\(Clone\\)创建\n红莲\\(Clone\\)切换到AI状态-跟随", output.Substring(join));
            int qte = output.IndexOf("UIQTE", join);
            Assert.True(qte > 0);
            Assert.Contains("右 \"[b]开启时停[/b]\"", output.Substring(qte));
            int start = output.IndexOf("-----------------时停开始");
            int end = output.IndexOf("-----------------时停结束");
            Assert.True(start > qte && end > start);
            Assert.Matches("史莱姆\\d切换到AI状态-静止", output.Substring(qte, start - qte));
            Assert.Contains("红莲(Clone)切换到AI状态-跟随", output.Substring(end));
            Assert.DoesNotContain("[Exception]", output);
        }

        // E2：副本里按 F 时停：敌人静止，用掉时停点（刻），连击数显示；托莉以时停技（置换）和希德换位、由玩家操控，
        // 右键用飞燕冲向史莱姆，时停中不死；时停结束时再置换，操控回到希德，托莉跟随，史莱姆恢复行动
        [Fact]
        public void TimeStopAndToriFeiYan()
        {
            string input = Load + ToDungeon() + "wait 170\nkey F\nwait 120\nkey Mouse1\nwait 60\nscreen\nwait 400\n";
            var (_, output) = GameRun.Play(input, 10, SaveDirWithTori());
            Assert.Contains("创建地图：关卡1_3", output);
            int start = output.IndexOf("-----------------时停开始");
            int end = output.IndexOf("-----------------时停结束");
            Assert.True(start > 0 && end > start);
            Assert.Contains("史莱姆1切换到AI状态-静止", output.Substring(0, start));
            string during = output.Substring(start, end - start);
            Assert.Matches("^-*时停开始\n红莲\\(Clone\\)切换到置换状态\n", during);
            Assert.Contains("红莲(Clone)切换到飞燕状态", during);
            Assert.Matches("史莱姆\\d正面被红莲\\(Clone\\)攻击", during);
            Assert.DoesNotContain("死亡", during);
            Assert.Contains("gridRight\n          0\n      illustration\n      hitNum\n", during);
            Assert.Matches("红莲\\(Clone\\)切换到置换状态\n(.*\n)*红莲\\(Clone\\)切换到AI状态-跟随\n$", during);
            Assert.Matches("史莱姆\\d切换到AI状态-(靠近|战斗)", output.Substring(end));
            Assert.DoesNotContain("[Exception]", output.Substring(output.IndexOf("读档")));
        }

        // D2：剧情带来托莉（红莲、浮叶两种风格）后，角色界面托莉页签的风格按钮：红莲换成浮叶（地图里的托莉换成浮叶和她的刀偶），再换回红莲
        [Fact]
        public void RoleScreenSwitchesToriStyle()
        {
            string input = GameRun.ToriJoins + "key F\nwait 200\nkey Escape\nwait 10\nclick RoleBtn\nwait 30\nclick 红莲\nwait 10\nclick styleBtn\nwait 30\nscreen\nclick styleBtn\nwait 30\nscreen\n";
            var (_, output) = GameRun.Play(input, 10);
            int back = output.LastIndexOf("UI_Root(Clone)\n");
            string fuYe = output.Substring(0, back);
            Assert.Contains("\n  浮叶(Clone)\n", fuYe);
            Assert.Contains("        浮叶刀偶(Clone)\n", fuYe);
            Assert.DoesNotContain("\n  红莲(Clone)\n", fuYe.Substring(fuYe.LastIndexOf("UI_Root(Clone)\n")));
            Assert.Contains("\n  红莲(Clone)\n", output.Substring(back));
            Assert.DoesNotContain("\n  浮叶(Clone)\n", output.Substring(back));
            Assert.DoesNotContain("[Exception]", output.Substring(output.IndexOf("OpenUI:UIRole")));
        }

        // E2：角色界面换成浮叶后进副本，时停中浮叶向右走，左键（普攻）放时停攻击（额外X技能）：飞弹打中史莱姆并给它挂上匕首
        [Fact]
        public void FuYeTimeStopAttackHits()
        {
            StringBuilder input = new StringBuilder(Load + "key Escape\nwait 10\nclick RoleBtn\nwait 30\nclick 红莲\nwait 10\nclick styleBtn\nwait 30\nkey Escape\nwait 30\n");
            input.Append(ToDungeon()).Append("wait 170\nkey F\nwait 60\n");
            for (int i = 0; i < 60; i++)
            {
                input.Append("key D\nwait 1\n");
            }
            for (int i = 0; i < 60; i++)
            {
                input.Append("key Mouse0\nwait 1\n");
            }
            var (_, output) = GameRun.Play(input.Append("wait 20\nscreen\n").ToString(), 10, SaveDirWithTori(fuYe: true));
            int start = output.IndexOf("-----------------时停开始");
            Assert.True(start > 0);
            string during = output.Substring(start);
            Assert.Contains("浮叶(Clone)切换到额外X技能状态", during);
            Assert.Matches("史莱姆\\d(正面|背面)被浮叶\\(Clone\\)攻击", during);
            Assert.Contains("被浮叶命中(Clone)(Clone)", during);
            Assert.Contains("爆炸型", during);
            Assert.DoesNotContain("[Exception]", output.Substring(output.IndexOf("读档")));
        }

        // E3、B3：托莉加入后击杀第一只怪物，任务“击退史莱姆”完成：米斯特加入，登记为 PlayerService.Teammate，战斗界面的队友血条显示
        // 他的名字、血量和等级（默认 5 级），他按自己的 AI 靠近并打中怪物
        [Fact]
        public void TeammateJoinsShowsHpAndHitsEnemy()
        {
            StringBuilder input = new StringBuilder(GameRun.ToriJoins + "key F\nwait 200\n");
            for (int i = 0; i < 4; i++)
            {
                input.Append("key Mouse0\nwait 10\n");
            }
            var (_, output) = GameRun.Play(input + "wait 300\nscreen\n", 10);
            int join = output.IndexOf("任务命中：模糊世界中的人们/击退史莱姆");
            Assert.True(join > 0);
            string after = output.Substring(join);
            Assert.Contains("米斯特(Clone)创建", after);
            Assert.Contains("Teammate\n          名称 \"[b]米斯特[/b]\"\n          hp\n          hpShadow\n          hpLabel \"[b]180[/b]\"\n          level \"[b]5[/b]\"", after);
            Assert.Matches("米斯特\\(Clone\\)切换到技能1状态\n(.*\n)*(史莱姆|奇恩)\\d(正面|背面)被米斯特\\(Clone\\)攻击", after);
            Assert.DoesNotContain("[Exception]", output);
        }

        // 调试面板“使用希德刀”：副本里左键连按，希德剑攻击1→2→3 连招打中并打死史莱姆
        [Fact]
        public void DebugSwordMeleeCombo()
        {
            StringBuilder input = new StringBuilder("click btnNew\nwait 400\n" + ToDungeon() + "wait 5\nkey RightShift\nwait 2\nclick 使用希德刀\nwait 2\nkey RightShift\nwait 200\n");
            for (int i = 0; i < 30; i++)
            {
                input.Append("key Mouse0\nwait 10\n");
            }
            var (_, output) = GameRun.Play(input.ToString(), 10);
            Assert.Matches("希德\\(Clone\\)切换到攻击1状态\n希德\\(Clone\\)切换到攻击2状态\n(.*\n)*希德\\(Clone\\)切换到攻击3状态", output);
            Assert.Matches("史莱姆\\d正面被希德\\(Clone\\)攻击", output);
            Assert.Matches("史莱姆\\d死亡，死于希德", output);
            Assert.DoesNotContain("[Exception]", output);
        }
    }
}
