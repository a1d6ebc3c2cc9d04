/*
 * Each test scripts a play session as text commands (clicks, keys, typed text, mouse moves, waits
 * and screen dumps) and runs it through Play. It then checks the returned log for UI open and
 * close markers, movie loads, map creation and screen-dump fragments. Order is checked by
 * comparing IndexOf positions, and Substring cuts the log at a marker so later checks only see
 * what came after it. The tests cover the debug panel, both world maps, the bed rest menu, the
 * release-build shortcuts, the shooting contest, item giving, door teleports with the M map, tower
 * waves and house decoration.
 */
using System.Text.RegularExpressions;
using Xunit;
using static LORVETRO.Tests.GameRun;

namespace LORVETRO.Tests
{
    public class ToolsTests
    {
        // 调试面板要按右Shift才出现：之前点它的按钮什么也不做；按下后面板按钮打开存档界面
        [Fact]
        public void DebugPanelOpensWithRightShift()
        {
            // The save-UI button is clicked once before the RightShift part (DebugUI) and once
            // after it, with a screen dump in between.
            var (_, output) = Play(NewGame + "click 展示UI功能入口\nwait 2\nclick 打开存档UI\nwait 5\nscreen\n" + DebugUI + "click 打开存档UI\nwait 5\n", 10);
            int open = output.IndexOf("OpenUI:UISave");
            // A click that worked before RightShift would log OpenUI:UISave ahead of the dump's
            // UI_Root(Clone), and a missing open gives -1. Either way this check fails.
            Assert.True(open > output.IndexOf("UI_Root(Clone)"));
        }

        // 调试面板打开陆珊瑚大地图：据点和连线按配置生成，点已解锁的据点即前往，据点的演出关掉大地图、带希德进它的地图；
        // 再打开沼泽大地图，沼泽深处的演出同样关掉大地图、带希德进地图
        [Fact]
        public void SecondMapShowsNodesAndMoves()
        {
            // One screen dump is taken while the first map is open. The node is then clicked, and
            // the same steps are repeated from the swamp map button.
            var (_, output) = Play(NewGame + "key RightShift\nwait 2\nclick 陆珊瑚大地图\nwait 60\nscreen\nclick SecondMapNode(Clone)\nwait 200\n"
                + "click 沼泽大地图\nwait 60\nclick SecondMapNode(Clone)\nwait 200\n", 10);
            Assert.Contains("OpenUI:UISecondMap", output);
            Assert.Equal(2, Count(output, "SecondMapNode(Clone)"));
            Assert.Contains("SecondMapLine(Clone)", output);
            Assert.Contains("大地图直接播放演出", output);
            int movie = output.IndexOf("读取演出文件：Movies/事件/大地图前往关卡1_3.gmov");
            Assert.True(movie > 0);
            // Everything after this point is cut from the movie load onward, so the map close, the
            // map creation and the hero spawn must all follow the movie.
            string after = output.Substring(movie);
            Assert.Contains("CloseUI:UISecondMap", after);
            Assert.Contains("创建地图：关卡1_3", after);
            Assert.Contains("希德(Clone)创建", after);
            Assert.Equal(2, Count(output, "OpenUI:UISecondMap"));
            // LastIndexOf jumps to the second map opening, so these checks apply only to the swamp
            // visit. An index above 0 means the movie came after that opening.
            string swamp = output.Substring(output.LastIndexOf("OpenUI:UISecondMap"));
            int swampMovie = swamp.IndexOf("读取演出文件：Movies/事件/大地图前往关卡1_3.gmov");
            Assert.True(swampMovie > 0);
            Assert.Contains("CloseUI:UISecondMap", swamp.Substring(swampMovie));
            Assert.Contains("创建地图：关卡1_3", swamp.Substring(swampMovie));
        }

        // 初始房间的床打开休息界面（存档、睡觉、关闭）；Esc 只关闭休息界面，再走近床选“存档”，Esc 只关闭存档界面（不打开暂停菜单）；
        // 再选“睡觉”：淡入黑屏，播放睡眠演出，淡出后交还控制（能再走近床打开休息界面）
        [Fact]
        public void BedOpensSleepMenuToSaveOrSleep()
        {
            // Walking up 10 and back down 10 before pressing E brings the hero back to the bed to
            // reopen the rest menu.
            string again = Walk("W", 10) + Walk("S", 10) + "wait 10\nkey E\nwait 30\n";
            // Escape closes the first menu. Return picks the first option (save), then Escape
            // closes the save UI. On the third visit S moves the choice down once to sleep before
            // Return, and the last again checks that the bed still answers.
            var (_, output) = Play(NewGame + Walk("S", 25) + "wait 10\nkey E\nwait 30\nscreen\nkey Escape\nwait 10\n" + again + "key Return\nwait 30\nkey Escape\nwait 10\n"
                + again + "key S\nwait 2\nkey Return\nwait 120\n" + again, 10);
            Assert.Contains("读取演出文件：Movies/事件/床边休息.gmov", output);
            Assert.Contains("text \"保存游戏\"", output);
            Assert.Contains("text \"睡觉\"", output);
            Assert.Contains("text \"关闭\"", output);
            // The first open plus three uses of again gives 4 rest-menu opens.
            Assert.Equal(4, Count(output, "OpenUI:UISleep"));
            Assert.Contains("CloseUI:UISave", output);
            // The Escapes in this run must never reach the pause menu.
            Assert.DoesNotContain("OpenUI:UIMenu", output);
            int movie = output.IndexOf("读取演出文件：Movies/熏香演出/睡眠.gmov");
            // The fade-in is searched from the movie's index, so it counts only if it follows the
            // sleep movie.
            int fadeIn = output.IndexOf("屏幕淡入", movie);
            Assert.True(movie > 0 && fadeIn > 0);
            // The reopened rest menu must come after the fade-out, which itself comes after that
            // fade-in. This shows control is handed back only once the sleep sequence ends.
            Assert.True(output.IndexOf("OpenUI:UISleep", output.IndexOf("屏幕淡出", fadeIn)) > 0);
            Assert.DoesNotContain("[Exception]", output);
        }

        // 正式版不开测试功能：标题界面按F2不会打开读档界面
        [Fact]
        public void ReleaseHasNoTestShortcuts()
        {
            // No NewGame prefix is used, so F2 is pressed while the title screen is still up.
            var (_, output) = Play("wait 60\nkey F2\nwait 10\n", 10);
            Assert.Contains("OpenUI:UIMain", output);
            Assert.DoesNotContain("OpenUI:UISave", output);
        }

        // 瞄准：鼠标移到屏幕 (x,y)，按住右键 hold 帧再松开（准镜动画 0.5 秒时标出暴击，0.75 秒时取消），等 35 帧射击冷却
        static string Aim(int x, int y, int hold = 36)
        {
            // Each press line is followed by a one-frame wait, so the default hold of 36 gives 36
            // frames of held right button. The shot cooldown then adds 35, for 71 waited frames
            // per Aim.
            return "mouse " + x + " " + y + "\n" + Repeat("key Mouse1\nwait 1\n", hold) + "wait 35\n";
        }

        // 射击比赛：与凡妮莎交互，选“先比试一下枪法吧”（好感度提升），她答应后开始比赛；按E开始，凡妮莎自动射击得分；
        // 希德瞄准红靶子3、4（世界坐标 (1,1,14)、(3,1,14)，主摄像机在原点、视角 60°：屏幕 (1027,607)、(1161,607)），
        // 按住右键到准镜标出暴击时松开，打中得 3 分（红靶子只算暴击）；时间到希德赢，结果说“你赢了！”，确认后回到原地图
        [Fact]
        public void ShootingContestPlaysToResultAndReturns()
        {
            // The three S presses move the dialogue choice down three places before E selects it.
            // The following E presses and waits step through her reply.
            string challenge = WalkToVanessa + "key E\nwait 200\nscreen\nkey S\nwait 2\nkey S\nwait 2\nkey S\nwait 2\nkey E\nwait 120\nkey E\nwait 200\n";
            // Nine repeats of the pair give 18 shots, alternating between the two target
            // positions.
            string shots = Repeat(Aim(1027, 607) + Aim(1161, 607), 9);
            var (_, output) = Play(NewGame + challenge + "key E\nwait 300\n" + shots + "wait 100\nscreen\nkey Return\nwait 300\nscreen\n", 10);
            Assert.Contains("num \"好感度提升\"", output);
            Assert.Contains("对话选项：90103", output);
            Assert.Contains("对话：900105", output);
            Assert.Contains("创建地图：射击场地", output);
            Assert.Contains("OpenUI:UIShootingGame", output);
            Assert.Contains("titleLabel \"[b]战斗结果[/b]\"", output);
            Assert.Contains("describeLabel \"你赢了！", output);
            // The regex captures the digits after "[b]: " in the score label that follows the
            // role-name label in the result screen dump.
            var sid = Regex.Match(output, "roleName \"\\[b\\]希德\\[/b\\]\"\\s+score \"\\[b\\]: (\\d+)");
            var vanessa = Regex.Match(output, "roleName \"\\[b\\]凡妮莎\\[/b\\]\"\\s+score \"\\[b\\]: (\\d+)");
            Assert.True(sid.Success && vanessa.Success);
            Assert.True(int.Parse(sid.Groups[1].Value) > int.Parse(vanessa.Groups[1].Value));
            // Only crit hits on a red target score, and each is worth 3, so the hero's total must
            // be a multiple of 3.
            Assert.Equal(0, int.Parse(sid.Groups[1].Value) % 3);
            Assert.Contains("CloseUI:UIShootingGame", output);
            // LastIndexOf finds the final initial-room creation, which must come after the
            // shooting range was created.
            int back = output.LastIndexOf("创建地图：初始房间");
            Assert.True(back > output.IndexOf("创建地图：射击场地"));
        }

        // 调试面板发送物品：两个输入框填好类型和编号（1 消耗、90 伤药）才出现“发送物品”按钮，点它伤药进背包
        [Fact]
        public void DebugPanelGivesItem()
        {
            // The first click on the give-item button comes before anything is typed. "type 1 90"
            // then fills the two fields, and the second click sends the item.
            var (_, output) = Play(NewGame + "key RightShift\nwait 2\nclick 发送物品\nwait 2\ntype 1 90\nclick 发送物品\nwait 3\nkey RightShift\nwait 2\nkey B\nwait 10\nscreen\n", 10);
            // A single float tip shows that only the click made after typing did anything.
            Assert.Equal(1, Count(output, "OpenUI:UIFloatTip"));
            Assert.Contains("content \"已获得物品伤药\"", output);
            // This matches the bag entry in the screen dump: the item node, its name label and a
            // count of x1.
            Assert.Contains("伤药\n              name \"伤药\"\n              num \"x1\"", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        // 调试面板的门列表传送到门所在的地图；按M打开地图：在酒馆二楼是阿斯特拉大陆，酒馆区域标出玩家所在；
        // 在副本关卡1_3是楼层地图，下水道一带的小地图里标出玩家所在的房间
        [Fact]
        public void DoorTeleportAndMKeyMapShowPlayer()
        {
            // The first M map is opened in the tavern upstairs and closed with Escape. The hero
            // then teleports to the dungeon door and M is pressed again.
            var (_, output) = Play(NewGame + Doors + "click 酒馆二楼-铁门\nwait 200\nkey RightShift\nwait 2\nkey M\nwait 30\nscreen\nkey Escape\nwait 10\n"
                + "key RightShift\nwait 2\nclick 关卡1_3-铁门\nwait 200\nkey RightShift\nwait 2\nclick return\nwait 5\nkey M\nwait 30\nscreen\n", 10);
            // The dungeon creation index splits the log into the tavern part (before) and the
            // dungeon part (after).
            int dungeon = output.IndexOf("创建地图：关卡1_3");
            Assert.True(dungeon > output.IndexOf("创建地图：酒馆二楼"));
            Assert.Contains("label \"[b]地图[/b]\"", output);
            // The continent map must list the tavern node with the player marker under it, and
            // only the text before the dungeon is checked.
            Assert.Matches("阿斯特拉大陆\\s+bg\\s+酒馆\\s+name \"酒馆\"\\s+player\\(Clone\\)", output.Substring(0, dungeon));
            string floor = output.Substring(dungeon);
            Assert.Contains("OpenUI:UIMap", floor);
            Assert.Contains("mapName \"下水道\"", floor);
            Assert.Matches("楼层\\s+mapParent\\s+1\\s+bg\\s", floor);
            Assert.Matches("关卡1_3\\s+name \"\\[b\\]下水道\\[/b\\]\"\\s+hero\\(Clone\\)", floor);
        }

        // 调试面板“进入打塔”：读塔数据，传送到门240（塔战斗房的铁门右边），按第1层配置出怪；第一波死光后出第二波；
        // 两波都死光后向左走到铁门，E 键由门240 回到它通向的门1（初始房间）
        [Fact]
        public void TowerEntersBattleRoomAndSpawnsWaves()
        {
            // The debug button that kills all monsters is clicked twice, once per wave. Walking
            // left 15 then reaches the door, where E is pressed.
            var (_, output) = Play(NewGame + "key RightShift\nwait 2\nclick 进入打塔\nwait 300\nclick 怪物全部死亡\nwait 120\nclick 怪物全部死亡\nwait 120\n"
                + Walk("A", 15) + "wait 10\nkey E\nwait 300\n", 10);
            int room = output.IndexOf("创建地图：塔战斗房");
            Assert.True(room > 0);
            // Each search starts from the previous hit, forming a chain: room, first spawn, first
            // death, second spawn, second death, door movie.
            int first = output.IndexOf("史莱姆(Clone)创建", room);
            int dead = output.IndexOf("史莱姆1死亡", room);
            Assert.True(first > 0 && dead > first);
            int second = output.IndexOf("史莱姆(Clone)创建", dead);
            int door = output.IndexOf("读取演出文件：Movies/事件/场景传送.gmov", room);
            Assert.True(second > 0 && door > output.IndexOf("史莱姆2死亡", second));
            // The tower map must be destroyed on the line directly before the initial room is
            // created.
            Assert.Contains("销毁地图：塔战斗房(Clone)\n创建地图：初始房间", output.Substring(door));
            NoExceptionAfter(output, "创建地图：塔战斗房");
        }

        // 流浪商人（调试面板，第二天起有货）买第二种墙面；在酒馆二楼的家居装饰里选墙面列出两种，换成新买的，重建酒馆里的墙面组件
        [Fact]
        public void HouseDecorateSwapsTavernWall()
        {
            // The run adds 1000 gold and half a day, so the merchant has stock. It then travels to
            // the tavern upstairs and buys the stone wall, confirming the deal.
            var (_, output) = Play(NewGame + "key RightShift\nwait 2\nclick 展示修改属性区域\nwait 2\nclick 金币+1000\nwait 2\nclick 时间+半天\nwait 2\nclick 隐藏修改属性区域\nwait 2\n"
                + "click 展示可跳转门口\nwait 2\nclick 酒馆二楼-铁门\nwait 200\nclick 隐藏可跳转门口\nwait 2\nclick 展示UI功能入口\nwait 2\n"
                + "click 打开流浪商人UI\nwait 10\nclick 石砖墙\nwait 3\nclick dealBtn\nwait 5\nclick btnConfirm\nwait 5\nkey Escape\nwait 20\n"
                + "click 打开家装UI\nwait 60\nkey Return\nwait 5\nkey Return\nwait 5\nkey DownArrow\nwait 5\nkey Return\nwait 10\nscreen\n", 10);
            Assert.Contains("OpenUI:UIHouseDecorate", output);
            Assert.Contains("content \"木板墙\"", output);
            Assert.Contains("content \"石砖墙\"", output);
            Assert.Contains("label \"[b]家居装饰 / 石砖墙[/b]\"", output);
            // The component list must end with the wall after the five other components, in this
            // order.
            Assert.Matches("可更换组件\\s+地面\\s+床铺\\s+桌椅\\s+挂画1\\s+挂画2\\s+墙面", output);
        }
    }
}
