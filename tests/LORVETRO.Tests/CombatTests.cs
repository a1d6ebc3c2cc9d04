/*
 * Plays combat through the launcher after a new game and the walk to the dungeon door. It covers
 * plain shots at the slimes and the boss, refit weapons given from the debug panel and fired with
 * the right mouse button, and a thrown doll. Inputs are built from GameRun's string pieces and the
 * Give format. The checks read the game's log lines and the screen dumps in the output.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static LORVETRO.Tests.GameRun;

namespace LORVETRO.Tests
{
    public class CombatTests
    {
        // 左键（普攻）连按：希德用钉枪射击
        static string Shots(int count)
        {
            // Each shot is one Mouse0 key line and a 10-frame wait, so Shots(40) spans 400 frames
            // of waiting.
            return Repeat("key Mouse0\nwait 10\n", count);
        }

        // 屏幕里缓存夹（GoCache）下活动的伤害数字个数
        static int Numbers(string screen)
        {
            // Counts only between the GoCache line and the next Main line, so clones elsewhere in
            // the dump are left out. The dump must list GoCache with a Main line after it.
            int cache = screen.IndexOf("\nGoCache\n");
            return Count(screen.Substring(cache, screen.IndexOf("\nMain\n", cache) - cache), "数字(Clone)");
        }

        // 副本里两只史莱姆出怪，发现希德后靠近并用技能1打他，战斗 HUD 的血量标签随 CV_HERO_HP 更新；希德（朝右）的射击打中史莱姆并打死；
        // 史莱姆都死后 Boss 奇恩倒计时出场，打开 Boss 血条；第一次打空血进入二阶段（幕布、提示、回满血），再打死得到成就；
        // 每次命中的伤害数字片刻后隐藏（动画事件 DeactiveOnStop）、再被复用：战斗中活动的数字始终只有几个，战斗结束一秒后一个也没有
        [Fact]
        public void SlimesAndBossFightHero()
        {
            // Five rounds of 40 shots each end in a screen dump, and two more dumps follow after
            // 10 and then 60 frames, seven dumps in all.
            var (_, output) = Play(NewGame + ToDungeon + "wait 170\n" + Repeat(Shots(40) + "screen\n", 5) + "wait 10\nscreen\nwait 60\nscreen\n", 10);
            Assert.Contains("史莱姆1切换到AI状态-靠近", output);
            Assert.Matches("希德\\(Clone\\)被史莱姆\\d攻击", output);
            Assert.Matches("史莱姆\\d(正面|背面)被希德\\(Clone\\)攻击", output);
            Assert.Matches("史莱姆\\d死亡，死于希德", output);
            Assert.Contains("奇恩(Clone)创建", output);
            Assert.Contains("OpenUI:UIBoss", output);
            Assert.Contains("切换到二阶段状态", output);
            Assert.Contains("OpenUI:UICurtain", output);
            Assert.Contains("CloseUI:UICurtain", output);
            Assert.Matches("奇恩\\d死亡，死于希德", output);
            Assert.Contains("CloseUI:UIBoss", output);
            Assert.Contains("获得成就：击败奇恩", output);
            // Splitting on each dump's Audio line gives one piece more than there are dumps: 7
            // dumps make 8 pieces, with piece k holding what follows the k-th Audio line. So
            // screens[6] is the dump 10 frames after the last shots, and screens[7] is the one 60
            // frames later.
            string[] screens = output.Split("\nAudio\n");
            Assert.Equal(8, screens.Length);
            // Piece 0 comes before the first dump and is skipped. Each later piece may hold at
            // most six active damage numbers.
            Assert.All(screens.Skip(1), screen => Assert.InRange(Numbers(screen), 0, 6));
            Assert.Equal(0, Numbers(screens[7]));
            Assert.Contains("名称 \"[b]希德[/b]\"", screens[6]);
            Match hp = Regex.Match(screens[6], "hpLabel \"\\[b\\](\\d+)\\[/b\\]\"");
            // The hero's HP label in the dump after the fight must read below 100.
            Assert.True(hp.Success && int.Parse(hp.Groups[1].Value) < 100);
            Assert.DoesNotContain("[Exception]", output);
        }

        // 右键（RT）按住 hold 帧再松开：改装武器瞄准、射击（按住每 4 帧调一次 WeaponRefit，第二次才出瞄准圈）
        static string Rt(int hold = 6)
        {
            // Holds Mouse1 for hold frames, each followed by a one-frame wait, then waits 30
            // frames with the button up. Rt() holds 6 frames and Rt(10) holds 10.
            return Repeat("key Mouse1\nwait 1\n", hold) + "wait 30\n";
        }

        // 调试面板的按钮给一件改装武器（并装上），确认弹窗
        const string Give = "key RightShift\nwait 2\nclick {0}\nwait 2\nkey RightShift\nwait 20\nclick btnConfirm\nwait 10\n";

        // 初始房间里调试面板给狙击改装和盾牌改装（后者装上），角色界面改装武器里换上狙击改装（右键关掉返回的菜单）；
        // 副本里 RT 射击，3 发打空后第 4 次不射击、希德说没子弹（固定自语 13），WeaponMgr 装填后再 RT 又能射击
        [Fact]
        public void RefitFittedOnRoleScreenFiresWithRtAndReloads()
        {
            // {0} in Give takes the debug panel button's name. The role screen part fits the
            // sniper refit, dumps the screen to show the item label, then leaves with Escape and
            // Mouse1.
            string fit = string.Format(Give, "使用狙击改装") + string.Format(Give, "使用盾牌改装")
                + "key Escape\nwait 10\nclick RoleBtn\nwait 30\nclick 改装武器\nwait 5\nclick 狙击改装\nwait 3\nclick settingBtn\nwait 5\nscreen\nkey Escape\nwait 30\nkey Mouse1\nwait 20\n";
            // Four RT uses, then an 80-frame wait before the screen dump and a fifth RT.
            var (_, output) = Play(NewGame + fit + ToDungeon + Rt() + Rt() + Rt() + Rt() + "wait 80\nscreen\n" + Rt(), 10);
            Assert.Contains("ItemLabel \"已装备狙击改装\"", output);
            // LastIndexOf finds the final screen dump. Exactly three switches to the shooting
            // state must come before it, so the fourth RT fires nothing. The dump must show the
            // speech bubble under Head, and the fifth RT fires after it.
            int screen = output.LastIndexOf("UI_Root(Clone)");
            Assert.Equal(3, Regex.Matches(output.Substring(0, screen), "希德\\(Clone\\)切换到射击状态").Count);
            Assert.Contains("    Model\n      Head\n        HeadGrid(Clone)\n        BubbleDialog(Clone)(Clone)\n", output.Substring(screen));
            Assert.Contains("希德(Clone)切换到射击状态", output.Substring(screen));
            Assert.DoesNotContain("[Exception]", output);
        }

        // 装上娃娃改装，史莱姆靠近后鼠标瞄准画面中央（希德身边）RT 投出娃娃：落地后吸引史莱姆，到时爆炸打伤它们
        [Fact]
        public void DollRefitLandsAttractsAndExplodes()
        {
            // The slimes get 150 frames to approach, Rt(10) holds the throw for 10 frames, and 400
            // more frames cover the landing, the pull and the explosion.
            var (_, output) = Play(NewGame + string.Format(Give, "使用娃娃改装") + ToDungeon + "wait 150\nmouse 960 540\nwait 2\n" + Rt(10) + "wait 400\n", 10);
            Assert.Matches("史莱姆\\d切换攻击目标：娃娃3", output);
            // Slime hits are searched only after the explosion log line, so hits from earlier in
            // the run don't count.
            int boom = output.IndexOf("娃娃爆炸攻击加成");
            Assert.True(boom > 0);
            Assert.Matches("史莱姆\\d正面被希德\\(Clone\\)攻击", output.Substring(boom));
            Assert.DoesNotContain("[Exception]", output);
        }
    }
}
