using System.Text;
using Xunit;

namespace LORVETRO.Tests
{
    // 新游戏：序章开场演出创建初始房间和希德；门通往关卡1_3
    public class NewGameTests
    {
        const string NewGame = "click btnNew\nwait 400\n";

        // 向右走 n 帧（每个 key 按下一帧）
        static string WalkRight(int frames)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < frames; i++)
            {
                sb.Append("key D\nwait 1\n");
            }
            return sb.ToString();
        }

        // A2：新游戏进入初始房间，希德出现，游戏界面和小地图显示
        [Fact]
        public void NewGameReachesFirstMap()
        {
            var (code, output) = GameRun.Play(NewGame + "screen\n", 60);
            Assert.Equal(0, code);
            Assert.Contains("OpenUI:UIGame", output);
            Assert.Contains("创建地图：初始房间", output);
            Assert.Contains("初始房间(Clone)", output);
            Assert.Contains("  希德(Clone)", output);
            Assert.Contains("mapName \"初始房间\"", output);
            Assert.Contains("timePriod \"夜晚\"", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        // C1：走到铁门前按交互键，进入关卡1_3，显示地图名
        [Fact]
        public void DoorLeadsToSecondMap()
        {
            var (_, output) = GameRun.Play(NewGame + WalkRight(40) + "wait 10\nkey E\nwait 200\nscreen\n", 60);
            Assert.Contains("读取演出文件：Movies/事件/场景传送.gmov", output);
            Assert.Contains("销毁地图：初始房间(Clone)", output);
            Assert.Contains("创建地图：关卡1_3", output);
            Assert.Contains("关卡1_3(Clone)", output);
            Assert.Contains("infoCenter \"[b]下水道[/b]\"", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        // E1：副本里关掉时停教程后按普攻键，希德用钉枪射击
        [Fact]
        public void HeroShootsInDungeon()
        {
            var (_, output) = GameRun.Play(NewGame + WalkRight(40) + "wait 10\nkey E\nwait 200\nclick return\nwait 5\nkey Mouse0\nwait 30\n", 60);
            Assert.Contains("OpenUI:UIGuide", output);
            Assert.Contains("希德(Clone)切换到射击状态", output);
        }

        // Esc 打开暂停菜单，再按一次关闭
        [Fact]
        public void EscapeOpensPauseMenu()
        {
            var (_, output) = GameRun.Play(NewGame + "key Escape\nwait 10\nscreen\nkey Escape\nwait 10\n", 60);
            Assert.Contains("OpenUI:UIMenu", output);
            Assert.Contains("Label \"背包\"", output);
            Assert.Contains("CloseUI:UIMenu", output);
            Assert.DoesNotContain("[Exception]", output);
        }
    }
}
