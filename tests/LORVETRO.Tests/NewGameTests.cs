/*
 * Runs a new game and checks the log and screen dump for the first room, the player character and
 * the HUD, then for the door transition into the next map. Only the first test checks the exit
 * code; both require no exception marker anywhere in the output.
 */
using Xunit;
using static LORVETRO.Tests.GameRun;

namespace LORVETRO.Tests
{
    // 新游戏：序章开场演出创建初始房间和希德；门通往关卡1_3
    public class NewGameTests
    {
        // 新游戏进入初始房间，希德出现，游戏界面和小地图显示
        [Fact]
        public void NewGameReachesFirstMap()
        {
            var (code, output) = Play(NewGame + "screen\n", 60);
            Assert.Equal(0, code);
            Assert.Contains("OpenUI:UIGame", output);
            Assert.Contains("创建地图：初始房间", output);
            Assert.Contains("初始房间(Clone)", output);
            Assert.Contains("  希德(Clone)", output);
            Assert.Contains("mapName \"初始房间\"", output);
            Assert.Contains("timePriod \"夜晚\"", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        // 走到铁门前按交互键，进入关卡1_3，显示地图名
        [Fact]
        public void DoorLeadsToSecondMap()
        {
            // ToDungeon supplies the walk and interact input. The transition movie, destruction of
            // the first room and creation of the next map must all be logged.
            var (_, output) = Play(NewGame + ToDungeon + "wait 2\nscreen\n", 60);
            Assert.Contains("读取演出文件：Movies/事件/场景传送.gmov", output);
            Assert.Contains("销毁地图：初始房间(Clone)", output);
            Assert.Contains("创建地图：关卡1_3", output);
            Assert.Contains("关卡1_3(Clone)", output);
            Assert.Contains("infoCenter \"[b]下水道[/b]\"", output);
            Assert.DoesNotContain("[Exception]", output);
        }
    }
}
