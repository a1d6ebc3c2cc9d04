using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace LORVETRO.Tests
{
    public class CombatTests
    {
        // 新游戏，走到初始房间的铁门（D 键向右 40 帧），E 键进门到副本关卡1_3，关掉时停引导
        static string Dungeon()
        {
            StringBuilder sb = new StringBuilder("click btnNew\nwait 400\n");
            for (int i = 0; i < 40; i++)
            {
                sb.Append("key D\nwait 1\n");
            }
            sb.Append("wait 10\nkey E\nwait 200\nwait 60\nclick return\n");
            return sb.ToString();
        }

        // 左键（普攻）连按：希德用钉枪射击
        static string Shots(int count)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                sb.Append("key Mouse0\nwait 10\n");
            }
            return sb.ToString();
        }

        // E4：副本里两只史莱姆出怪，发现希德后靠近并用技能1打他；希德（朝右）的射击打中史莱姆并打死
        [Fact]
        public void SlimesChaseAttackAndDieToHeroShots()
        {
            var (_, output) = GameRun.Play(Dungeon() + "wait 170\n" + Shots(40), 10);
            Assert.Contains("创建地图：关卡1_3", output);
            Assert.Contains("史莱姆1切换到AI状态-靠近", output);
            Assert.Matches("希德\\(Clone\\)被史莱姆\\d攻击", output);
            Assert.Matches("史莱姆\\d(正面|背面)被希德\\(Clone\\)攻击", output);
            Assert.Matches("史莱姆\\d死亡，死于希德", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        // E5：史莱姆都死后 Boss 奇恩倒计时出场，打开 Boss 血条；第一次打空血进入二阶段（幕布、提示、回满血），再打死得到成就
        [Fact]
        public void BossSecondPeriodAndKillAchievement()
        {
            var (_, output) = GameRun.Play(Dungeon() + Shots(200) + "wait 10\n", 10);
            Assert.Contains("奇恩(Clone)创建", output);
            Assert.Contains("OpenUI:UIBoss", output);
            Assert.Contains("切换到二阶段状态", output);
            Assert.Contains("OpenUI:UICurtain", output);
            Assert.Contains("CloseUI:UICurtain", output);
            Assert.Matches("奇恩\\d死亡，死于希德", output);
            Assert.Contains("CloseUI:UIBoss", output);
            Assert.Contains("获得成就：击败奇恩", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        // E6：进副本后战斗 HUD 显示希德的名字和血量；被史莱姆打后血量标签随 CV_HERO_HP 更新
        [Fact]
        public void HudShowsHeroHpAndUpdatesWhenHit()
        {
            var (_, output) = GameRun.Play(Dungeon() + "wait 400\nscreen\n", 10);
            Assert.Contains("名称 \"[b]希德[/b]\"", output);
            Match hp = Regex.Match(output, "hpLabel \"\\[b\\](\\d+)\\[/b\\]\"");
            Assert.True(hp.Success);
            Assert.True(int.Parse(hp.Groups[1].Value) < 100);
            Assert.DoesNotContain("[Exception]", output);
        }
    }
}
