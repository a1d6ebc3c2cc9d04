using System.Text;
using Xunit;

namespace LORVETRO.Tests
{
    public class ToolsTests
    {
        const string NewGame = "click btnNew\nwait 400\n";

        // 每帧按一次（连续的帧里一直按住）
        static string Repeat(string line, int count)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < count; i++)
            {
                sb.Append(line);
            }
            return sb.ToString();
        }

        // G1：游戏中按右Shift打开调试面板，面板按钮打开存档界面
        [Fact]
        public void DebugPanelOpensWithRightShift()
        {
            var (_, before) = GameRun.Play(NewGame + "click 展示UI功能入口\nwait 2\nclick 打开存档UI\nwait 5\n", 10);
            Assert.DoesNotContain("OpenUI:UISave", before);

            var (_, output) = GameRun.Play(NewGame + "key RightShift\nwait 2\nclick 展示UI功能入口\nwait 2\nclick 打开存档UI\nwait 5\n", 10);
            Assert.Contains("OpenUI:UISave", output);
        }

        // C4：调试面板打开陆珊瑚大地图：据点和连线按配置生成，点已解锁的据点即前往，据点的演出关掉大地图、带希德进它的地图
        [Fact]
        public void SecondMapShowsNodesAndMoves()
        {
            var (_, output) = GameRun.Play(NewGame + "key RightShift\nwait 2\nclick 陆珊瑚大地图\nwait 60\nscreen\nclick SecondMapNode(Clone)\nwait 200\n", 10);
            Assert.Contains("OpenUI:UISecondMap", output);
            Assert.Equal(2, output.Split("SecondMapNode(Clone)").Length - 1);
            Assert.Contains("SecondMapLine(Clone)", output);
            Assert.Contains("大地图直接播放演出", output);
            int movie = output.IndexOf("读取演出文件：Movies/事件/大地图前往关卡1_3.gmov");
            Assert.True(movie > 0);
            string after = output.Substring(movie);
            Assert.Contains("CloseUI:UISecondMap", after);
            Assert.Contains("创建地图：关卡1_3", after);
            Assert.Contains("希德(Clone)创建", after);
        }

        // F2：初始房间的床打开休息界面（存档、睡觉、关闭）；Esc 只关闭休息界面，再走近床选“存档”，Esc 只关闭存档界面（不打开暂停菜单）
        [Fact]
        public void BedOpensSleepMenuAndEscapeClosesIt()
        {
            string toBed = Repeat("key S\nwait 1\n", 25) + "wait 10\nkey E\nwait 30\n";
            string again = Repeat("key W\nwait 1\n", 10) + Repeat("key S\nwait 1\n", 10) + "wait 10\nkey E\nwait 30\n";
            var (_, output) = GameRun.Play(NewGame + toBed + "screen\nkey Escape\nwait 10\n" + again + "key Return\nwait 30\nkey Escape\nwait 10\n", 10);
            Assert.Contains("读取演出文件：Movies/事件/床边休息.gmov", output);
            Assert.Contains("text \"保存游戏\"", output);
            Assert.Contains("text \"睡觉\"", output);
            Assert.Contains("text \"关闭\"", output);
            Assert.Equal(2, output.Split("OpenUI:UISleep").Length - 1);
            Assert.Contains("CloseUI:UISave", output);
            Assert.DoesNotContain("OpenUI:UIMenu", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        // G3：正式版不开测试功能：标题界面按F2不会打开读档界面
        [Fact]
        public void ReleaseHasNoTestShortcuts()
        {
            var (_, output) = GameRun.Play("wait 60\nkey F2\nwait 10\n", 10);
            Assert.Contains("OpenUI:UIMain", output);
            Assert.DoesNotContain("OpenUI:UISave", output);
        }

        // F1：射击比赛：与凡妮莎交互，选“先比试一下枪法吧”（好感度提升），她答应后开始比赛；按E开始，凡妮莎自动射击得分；
        // 希德把鼠标移到空处右键不得分，移到蓝靶子2（世界坐标 (-1,1,14)，主摄像机在原点、视角 60°：屏幕 (893,607)）右键得 1 分；
        // 时间到显示结果，确认后回到原地图
        [Fact]
        public void ShootingContestPlaysToResultAndReturns()
        {
            string challenge = Repeat("key A\nwait 1\n", 30) + "wait 10\nkey E\nwait 200\nscreen\nkey S\nwait 2\nkey S\nwait 2\nkey S\nwait 2\nkey E\nwait 120\nkey E\nwait 200\n";
            string shots = "mouse 960 200\nkey Mouse1\nwait 40\nmouse 893 607\nkey Mouse1\nwait 40\n";
            var (_, output) = GameRun.Play(NewGame + challenge + "key E\nwait 300\n" + shots + "wait 1320\nscreen\nkey Return\nwait 300\nscreen\n", 10);
            Assert.Contains("num \"好感度提升\"", output);
            Assert.Contains("对话选项：90103", output);
            Assert.Contains("对话：900105", output);
            Assert.Contains("describeLabel \"你", output);
            Assert.Contains("创建地图：射击场地", output);
            Assert.Contains("OpenUI:UIShootingGame", output);
            Assert.Contains("roleName \"[b]凡妮莎[/b]\"", output);
            Assert.Contains("titleLabel \"[b]战斗结果[/b]\"", output);
            Assert.Matches("roleName \"\\[b\\]凡妮莎\\[/b\\]\"\\s+score \"\\[b\\]: [1-9]", output);
            Assert.Contains("roleName \"[b]希德[/b]\"\n      score \"[b]: 1[/b]\"", output);
            Assert.Contains("CloseUI:UIShootingGame", output);
            int back = output.LastIndexOf("创建地图：初始房间");
            Assert.True(back > output.IndexOf("创建地图：射击场地"));
        }

        // G1：调试面板发送物品：两个输入框填好类型和编号（1 消耗、90 伤药）才出现“发送物品”按钮，点它伤药进背包
        [Fact]
        public void DebugPanelGivesItem()
        {
            var (_, output) = GameRun.Play(NewGame + "key RightShift\nwait 2\nclick 发送物品\nwait 2\ntype 1 90\nclick 发送物品\nwait 3\nkey RightShift\nwait 2\nkey B\nwait 10\nscreen\n", 10);
            Assert.Equal(2, output.Split("OpenUI:UIFloatTip").Length);
            Assert.Contains("content \"已获得物品伤药\"", output);
            Assert.Contains("伤药\n              name \"伤药\"\n              num \"x1\"", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        // C3：在酒馆二楼按M打开大地图：阿斯特拉大陆上酒馆区域标出玩家所在
        [Fact]
        public void MKeyOpensWorldMapWithPlayer()
        {
            var (_, output) = GameRun.Play(NewGame + "key RightShift\nwait 2\nclick 展示可跳转门口\nwait 2\nclick 酒馆二楼-铁门\nwait 200\nkey RightShift\nwait 2\nkey M\nwait 30\nscreen\n", 10);
            Assert.Contains("OpenUI:UIMap", output);
            Assert.Contains("label \"[b]地图[/b]\"", output);
            Assert.Matches("阿斯特拉大陆\\s+bg\\s+酒馆\\s+name \"酒馆\"\\s+player\\(Clone\\)", output);
        }

        // C3：在副本关卡1_3按M打开楼层地图：下水道一带的小地图里标出玩家所在的房间
        [Fact]
        public void MKeyInDungeonShowsPlayerRoom()
        {
            var (_, output) = GameRun.Play(NewGame + "key RightShift\nwait 2\nclick 展示可跳转门口\nwait 2\nclick 关卡1_3-铁门\nwait 200\nkey RightShift\nwait 2\nclick return\nwait 5\nkey M\nwait 30\nscreen\n", 10);
            Assert.Contains("OpenUI:UIMap", output);
            Assert.Matches("楼层\\s+mapParent\\s+1\\s+bg\\s", output);
            Assert.Matches("关卡1_3\\s+name \"\\[b\\]下水道\\[/b\\]\"\\s+hero\\(Clone\\)", output);
        }

        // G1：调试面板的门列表：点某扇门即传送到它所在的地图
        [Fact]
        public void DebugPanelTeleportsToDoor()
        {
            var (_, output) = GameRun.Play(NewGame + "key RightShift\nwait 2\nclick 展示可跳转门口\nwait 2\nclick 关卡1_3-铁门\nwait 200\nscreen\n", 10);
            Assert.Contains("创建地图：关卡1_3", output);
            Assert.Contains("mapName \"下水道\"", output);
        }

        // C4：调试面板“进入打塔”：读塔数据，传送到门240（塔战斗房），按第1层配置出怪；第一波死光后出第二波
        [Fact]
        public void TowerEntersBattleRoomAndSpawnsWaves()
        {
            var (_, output) = GameRun.Play(NewGame + "key RightShift\nwait 2\nclick 进入打塔\nwait 300\nclick 怪物全部死亡\nwait 120\n", 10);
            int room = output.IndexOf("创建地图：塔战斗房");
            Assert.True(room > 0);
            int first = output.IndexOf("史莱姆(Clone)创建", room);
            int dead = output.IndexOf("史莱姆1死亡", room);
            Assert.True(first > 0 && dead > first);
            Assert.Contains("史莱姆(Clone)创建", output.Substring(dead));
        }

        // C6：流浪商人（调试面板，第二天起有货）买第二种墙面；在酒馆二楼的家居装饰里选墙面列出两种，换成新买的，重建酒馆里的墙面组件
        [Fact]
        public void HouseDecorateSwapsTavernWall()
        {
            var (_, output) = GameRun.Play(NewGame + "key RightShift\nwait 2\nclick 展示修改属性区域\nwait 2\nclick 金币+1000\nwait 2\nclick 时间+半天\nwait 2\nclick 隐藏修改属性区域\nwait 2\n"
                + "click 展示可跳转门口\nwait 2\nclick 酒馆二楼-铁门\nwait 200\nclick 隐藏可跳转门口\nwait 2\nclick 展示UI功能入口\nwait 2\n"
                + "click 打开流浪商人UI\nwait 10\nclick 石砖墙\nwait 3\nclick dealBtn\nwait 5\nclick btnConfirm\nwait 5\nkey Escape\nwait 20\n"
                + "click 打开家装UI\nwait 60\nkey Return\nwait 5\nkey Return\nwait 5\nkey DownArrow\nwait 5\nkey Return\nwait 10\nscreen\n", 10);
            Assert.Contains("OpenUI:UIHouseDecorate", output);
            Assert.Contains("content \"木板墙\"", output);
            Assert.Contains("content \"石砖墙\"", output);
            Assert.Contains("label \"[b]家居装饰 / 石砖墙[/b]\"", output);
            Assert.Matches("可更换组件\\s+地面\\s+床铺\\s+桌椅\\s+挂画1\\s+挂画2\\s+墙面", output);
        }

        // C5：酒馆二楼床边的宝箱：走近出现交互提示，按E打开，掉落的金币进背包并提示
        [Fact]
        public void ChestOpensAndDropsGold()
        {
            StringBuilder walk = new StringBuilder();
            for (int i = 0; i < 20; i++)
            {
                walk.Append("key D\nwait 1\n");
            }
            for (int i = 0; i < 20; i++)
            {
                walk.Append("key W\nwait 1\n");
            }
            var (_, output) = GameRun.Play(NewGame + "key RightShift\nwait 2\nclick 展示可跳转门口\nwait 2\nclick 酒馆二楼-铁门\nwait 200\nkey RightShift\nwait 2\n"
                + walk + "wait 10\nscreen\nkey E\nwait 200\nscreen\n", 10);
            Assert.Contains("资源50创建", output);
            Assert.Contains("InteractiveOk(Clone)", output);
            Assert.Contains("ItemLabel \"获取道具: 金币 x 100\"", output);
        }
    }
}
