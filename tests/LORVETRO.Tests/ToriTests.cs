/*
 * These tests cover the time-spirit companion: time stop and its points, her swap, dash and attack
 * skills, switching her style, retargeting, and a debug sword combo for the hero. Some runs start
 * from the story (ToriJoins). Others load a save that TimeStop edits first through SaveDir's
 * change callback. Most checks cut the log at the time-stop start and end markers to see what
 * happened during the freeze and after it.
 */
using Xunit;
using static LORVETRO.Tests.GameRun;

namespace LORVETRO.Tests
{
    // 托莉（时灵）：时停与刻、托莉的技能
    public class ToriTests : GameTest
    {
        // 读手动存档：希德和托莉（style：红莲或浮叶）在初始房间，时停已开放，有 1 个时停点（剧情带来的托莉没有时停点：时停点要在战斗里攒满刻才有）；
        // 走到铁门进副本关卡1_3，关掉时停引导，等史莱姆靠近后按 F 时停
        string TimeStop(EPlayerId style, string input)
        {
            // The callback edits the save data for the new directory before the Load script reads
            // it.
            string dir = SaveDir(change: save =>
            {
                // Character 2 and the chosen style are both opened, and the style also becomes the
                // current spirit.
                save.OpenCharacter(2);
                save.OpenCharacter((int)style);
                save.currentShiLingId = style;
                save.openData.openTimeStop = true;
                // Count and max are both 1, so exactly one time stop is available.
                save.playerData.stopTimeCount = 1;
                save.playerData.stopTimeMax = 1;
                // The spirit is placed one unit to the right of the origin in the saved map's role
                // list.
                save.originMapData.roleList.Add(new TempRoleData { characterId = (int)style, pos = new SVector3(1, 0, 0) });
            });
            // The 170-frame wait before F gives the slime time to approach, and the caller's input
            // runs after the freeze starts.
            string output = Play(Load + ToDungeon + "wait 170\nkey F\n" + input, 10, dir).output;
            NoExceptionAfter(output, "读档");
            return output;
        }

        // 第一章第一次进关卡1_3，任务“前往下水道”完成：托莉加入并跟随希德，演出开放时停，QTE 提示按时停键，游戏停在 QTE 上；
        // 按 F 时停（史莱姆静止），时停结束后托莉继续跟随。击杀第一只怪物，任务“击退史莱姆”完成：米斯特加入，登记为 PlayerService.Teammate，
        // 战斗界面的队友血条显示他的名字、血量和等级（默认 5 级），他按自己的 AI 靠近并打中怪物
        [Fact]
        public void StoryBringsToriThenMister()
        {
            // After the freeze, five left clicks 10 frames apart fire at the slimes, then a
            // 150-frame wait lets the second quest step play.
            var (_, output) = Play(ToriJoins + "wait 60\nscreen\nkey F\nwait 200\n" + Repeat("key Mouse0\nwait 10\n", 5) + "wait 150\nscreen\n", 10);
            int join = output.IndexOf("任务命中：模糊世界中的人们/前往下水道");
            Assert.True(join > 0);
            // (.*\n)* allows any lines between the join movie and the spirit's creation. The
            // creation and the follow state must be on consecutive lines.
            Assert.Matches("读取演出文件：Movies/故事/托莉加入.gmov\n(.*\n)*红莲\\(Clone\\)创建\n红莲\\(Clone\\)切换到AI状态-跟随", output.Substring(join));
            int qte = output.IndexOf("UIQTE", join);
            Assert.True(qte > 0);
            Assert.Contains("右 \"[b]开启时停[/b]\"", output.Substring(qte));
            int start = output.IndexOf("-----------------时停开始");
            int end = output.IndexOf("-----------------时停结束");
            Assert.True(start > qte && end > start);
            // The freeze state is checked only between the QTE and the start marker.
            Assert.Matches("史莱姆\\d切换到AI状态-静止", output.Substring(qte, start - qte));
            Assert.Contains("红莲(Clone)切换到AI状态-跟随", output.Substring(end));
            // 钉枪一发打中近处的资源和远处的史莱姆：史莱姆的伤害按它自己的距离算，不沿用资源的近距离加成
            Assert.Contains("史莱姆1失血6，剩余血量34", output.Substring(end));
            // The second quest hit must come after the time stop ends.
            int mister = output.IndexOf("任务命中：模糊世界中的人们/击退史莱姆");
            Assert.True(mister > end);
            string after = output.Substring(mister);
            Assert.Contains("米斯特(Clone)创建", after);
            // This is the teammate block in the screen dump, with its exact indentation and line
            // order.
            Assert.Contains("Teammate\n          名称 \"[b]米斯特[/b]\"\n          hp\n          hpShadow\n          hpLabel \"[b]180[/b]\"\n          level \"[b]5[/b]\"", after);
            // A skill-1 state must appear, and later a hit by him on either enemy type, front or
            // back.
            Assert.Matches("米斯特\\(Clone\\)切换到技能1状态\n(.*\n)*(史莱姆|奇恩)\\d(正面|背面)被米斯特\\(Clone\\)攻击", after);
            Assert.DoesNotContain("[Exception]", output);
        }

        // 副本里按 F 时停：敌人静止，用掉时停点（刻），连击数显示；托莉以时停技（置换）和希德换位、由玩家操控，
        // 右键用飞燕冲向史莱姆，时停中不死；时停结束时再置换，操控回到希德，托莉跟随，史莱姆恢复行动
        [Fact]
        public void TimeStopAndToriFeiYan()
        {
            // After 120 frames in the freeze, a right click triggers the dash. The remaining waits
            // let the freeze run out.
            string output = TimeStop(EPlayerId.红莲, "wait 120\nkey Mouse1\nwait 60\nscreen\nwait 400\n");
            Assert.Contains("创建地图：关卡1_3", output);
            int start = output.IndexOf("-----------------时停开始");
            int end = output.IndexOf("-----------------时停结束");
            Assert.True(start > 0 && end > start);
            Assert.Contains("史莱姆1切换到AI状态-静止", output.Substring(0, start));
            string during = output.Substring(start, end - start);
            // ^ pins the swap state to the first line right after the start marker.
            Assert.Matches("^-*时停开始\n红莲\\(Clone\\)切换到置换状态\n", during);
            Assert.Contains("红莲(Clone)切换到飞燕状态", during);
            Assert.Matches("史莱姆\\d正面被红莲\\(Clone\\)攻击", during);
            // Nothing may die while time is stopped.
            Assert.DoesNotContain("死亡", during);
            // The dump shows 0 under gridRight, consistent with the single point set in TimeStop
            // being spent.
            Assert.Contains("gridRight\n          0\n      illustration\n      hitNum\n", during);
            // $ pins the follow state to the last line before the end marker, with a second swap
            // somewhere earlier.
            Assert.Matches("红莲\\(Clone\\)切换到置换状态\n(.*\n)*红莲\\(Clone\\)切换到AI状态-跟随\n$", during);
            Assert.Matches("史莱姆\\d切换到AI状态-(靠近|战斗)", output.Substring(end));
        }

        // 浮叶（存档里的时灵）在时停中向右走，左键（普攻）放时停攻击（额外X技能）：飞弹打中史莱姆并给它挂上匕首
        [Fact]
        public void FuYeTimeStopAttackHits()
        {
            // She walks right for 60 frames, then the left button is held for 60 frames to cast
            // the extra attack.
            string output = TimeStop(EPlayerId.浮叶, "wait 60\n" + Walk("D", 60) + Walk("Mouse0", 60) + "wait 20\nscreen\n");
            int start = output.IndexOf("-----------------时停开始");
            Assert.True(start > 0);
            string during = output.Substring(start);
            Assert.Contains("浮叶(Clone)切换到额外X技能状态", during);
            Assert.Matches("史莱姆\\d(正面|背面)被浮叶\\(Clone\\)攻击", during);
            // This matches the name of the hit marker attached to the slime, with its doubled
            // (Clone) suffix.
            Assert.Contains("被浮叶命中(Clone)(Clone)", during);
            Assert.Contains("爆炸型", during);
        }

        // 剧情带来托莉（红莲、浮叶两种风格）后，角色界面托莉页签的风格按钮：红莲换成浮叶（地图里的托莉换成浮叶和她的刀偶），再换回红莲
        [Fact]
        public void RoleScreenSwitchesToriStyle()
        {
            // Escape is pressed after the freeze, then the role screen is opened on her tab. The
            // style button is clicked twice, with a screen dump after each click.
            string input = ToriJoins + "key F\nwait 200\nkey Escape\nwait 10\nclick RoleBtn\nwait 30\nclick 红莲\nwait 10\nclick styleBtn\nwait 30\nscreen\nclick styleBtn\nwait 30\nscreen\n";
            var (_, output) = Play(input, 10);
            // The last UI_Root splits the log: the part before it holds the first dump (after the
            // first switch), and the part after it holds the second.
            int back = output.LastIndexOf("UI_Root(Clone)\n");
            string fuYe = output.Substring(0, back);
            Assert.Contains("\n  浮叶(Clone)\n", fuYe);
            Assert.Contains("        浮叶刀偶(Clone)\n", fuYe);
            // Only the latest dump before the split, the one after the first switch, must lack the
            // original style.
            Assert.DoesNotContain("\n  红莲(Clone)\n", fuYe.Substring(fuYe.LastIndexOf("UI_Root(Clone)\n")));
            Assert.Contains("\n  红莲(Clone)\n", output.Substring(back));
            Assert.DoesNotContain("\n  浮叶(Clone)\n", output.Substring(back));
            NoExceptionAfter(output, "OpenUI:UIRole");
        }

        // 调试面板“使用希德刀”：副本里左键连按，希德剑攻击1→2→3 连招打中并打死史莱姆
        [Fact]
        public void DebugSwordMeleeCombo()
        {
            // RightShift closes the panel again after the sword toggle. Thirty left clicks, 10
            // frames apart, drive the combo.
            var (_, output) = Play(NewGame + ToDungeon + "wait 5\nkey RightShift\nwait 2\nclick 使用希德刀\nwait 2\nkey RightShift\nwait 200\n" + Repeat("key Mouse0\nwait 10\n", 30), 10);
            // Attack 1 and attack 2 must be on consecutive lines, with attack 3 somewhere after
            // them.
            Assert.Matches("希德\\(Clone\\)切换到攻击1状态\n希德\\(Clone\\)切换到攻击2状态\n(.*\n)*希德\\(Clone\\)切换到攻击3状态", output);
            Assert.Matches("史莱姆\\d正面被希德\\(Clone\\)攻击", output);
            Assert.Matches("史莱姆\\d死亡，死于希德", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        // 切换目标（R）：剧情带来托莉后按 F 时停，时停结束、史莱姆还静止时，鼠标指着史莱姆2 上方一点（它在屏幕 1320,503；
        // 游戏从指着的点向下 1.5 找敌人），按住 R 的同一帧按左键：托莉的攻击目标换成史莱姆2（不按 R 时左键是希德的普攻）
        [Fact]
        public void HoldRAndClickSetsToriTarget()
        {
            // R and Mouse0 are sent with no wait between them, so they land in the same frame.
            var (_, output) = Play(ToriJoins + "key F\nwait 180\nmouse 1320 530\nkey R\nkey Mouse0\nwait 5\n", 10);
            int end = output.IndexOf("-----------------时停结束");
            Assert.True(end > 0);
            // The retarget line must appear after the time stop has ended.
            Assert.Contains("红莲(Clone)切换攻击目标：史莱姆2", output.Substring(end));
            Assert.DoesNotContain("[Exception]", output);
        }
    }
}
