using System.Text;
using Xunit;

namespace LORVETRO.Tests
{
    public class ToolsTests
    {
        const string NewGame = "click btnNew\nwait 400\n";

        // G1：游戏中按右Shift打开调试面板，面板按钮打开存档界面
        [Fact]
        public void DebugPanelOpensWithRightShift()
        {
            var (_, before) = GameRun.Play(NewGame + "click 展示UI功能入口\nwait 2\nclick 打开存档UI\nwait 5\n", 10);
            Assert.DoesNotContain("OpenUI:UISave", before);

            var (_, output) = GameRun.Play(NewGame + "key RightShift\nwait 2\nclick 展示UI功能入口\nwait 2\nclick 打开存档UI\nwait 5\n", 10);
            Assert.Contains("OpenUI:UISave", output);
        }

        // C4：调试面板打开陆珊瑚大地图：据点和连线按配置生成，点已解锁的据点即前往
        [Fact]
        public void SecondMapShowsNodesAndMoves()
        {
            var (_, output) = GameRun.Play(NewGame + "key RightShift\nwait 2\nclick 陆珊瑚大地图\nwait 60\nscreen\nclick SecondMapNode(Clone)\nwait 200\n", 10);
            Assert.Contains("OpenUI:UISecondMap", output);
            Assert.Equal(2, output.Split("SecondMapNode(Clone)").Length - 1);
            Assert.Contains("SecondMapLine(Clone)", output);
            Assert.Contains("大地图直接播放演出", output);
        }

        // F2：休息界面（由数据打开，这里用控制台）列出存档、睡觉、关闭；确认默认项“存档”打开存档界面
        [Fact]
        public void SleepMenuOffersSaveAndSleep()
        {
            var (_, output) = GameRun.Play(NewGame + "ui UISleep\nwait 30\nscreen\nkey Return\nwait 30\n", 10);
            Assert.Contains("text \"保存游戏\"", output);
            Assert.Contains("text \"睡觉\"", output);
            Assert.Contains("text \"关闭\"", output);
            Assert.Contains("OpenUI:UISave", output);
            Assert.Contains("CloseUI:UISleep", output);
        }

        // G3：正式版不开测试功能：标题界面按F2不会打开读档界面
        [Fact]
        public void ReleaseHasNoTestShortcuts()
        {
            var (_, output) = GameRun.Play("wait 60\nkey F2\nwait 10\n", 10);
            Assert.Contains("OpenUI:UIMain", output);
            Assert.DoesNotContain("OpenUI:UISave", output);
        }

        // F1：射击比赛（调试面板播放“事件/射击小游戏”）：按E开始，凡妮莎自动射击得分；希德把鼠标移到空处右键不得分，
        // 移到蓝靶子2（世界坐标 (-1,1,14)，主摄像机在原点、视角 60°：屏幕 (893,607)）右键得 1 分；时间到显示结果，确认后回到原地图
        [Fact]
        public void ShootingContestPlaysToResultAndReturns()
        {
            string shots = "mouse 960 200\nkey Mouse1\nwait 40\nmouse 893 607\nkey Mouse1\nwait 40\n";
            var (_, output) = GameRun.Play(NewGame + "key RightShift\nwait 2\nclick 进入射击游戏\nwait 200\nkey RightShift\nwait 2\nkey E\nwait 300\n" + shots + "wait 1320\nscreen\nkey Return\nwait 300\nscreen\n", 10);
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

        // G1：调试面板的门列表：点某扇门即传送到它所在的地图
        [Fact]
        public void DebugPanelTeleportsToDoor()
        {
            var (_, output) = GameRun.Play(NewGame + "key RightShift\nwait 2\nclick 展示可跳转门口\nwait 2\nclick 关卡1_3-铁门\nwait 200\nscreen\n", 10);
            Assert.Contains("创建地图：关卡1_3", output);
            Assert.Contains("mapName \"下水道\"", output);
        }

        // C4：调试面板“进入打塔”：读塔数据，传送到门240（塔战斗房），按第1层配置出怪
        [Fact]
        public void TowerEntersBattleRoomAndSpawnsWave()
        {
            var (_, output) = GameRun.Play(NewGame + "key RightShift\nwait 2\nclick 进入打塔\nwait 300\n", 10);
            int room = output.IndexOf("创建地图：塔战斗房");
            Assert.True(room > 0);
            Assert.Contains("史莱姆(Clone)创建", output.Substring(room));
        }

        // C6：在酒馆二楼打开家居装饰：选墙面列出拥有的墙面，选中即替换酒馆里的墙面组件
        [Fact]
        public void HouseDecorateSwapsTavernWall()
        {
            var (_, output) = GameRun.Play(NewGame + "key RightShift\nwait 2\nclick 展示可跳转门口\nwait 2\nclick 酒馆二楼-铁门\nwait 200\n"
                + "click 隐藏可跳转门口\nwait 2\nclick 展示UI功能入口\nwait 2\nclick 打开家装UI\nwait 60\nkey Return\nwait 5\nkey Return\nwait 10\nscreen\n", 10);
            Assert.Contains("OpenUI:UIHouseDecorate", output);
            Assert.Contains("content \"木板墙\"", output);
            Assert.Contains("label \"[b]家居装饰 / 木板墙[/b]\"", output);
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
