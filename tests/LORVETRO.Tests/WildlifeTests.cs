/*
 * These tests script play through Play and check its log for wildlife reactions, hero death with
 * the game-over reload, gathering and chest loot, and a breakable crate's gold drop.
 */
using Xunit;
using static LORVETRO.Tests.GameRun;

namespace LORVETRO.Tests
{
    public class WildlifeTests : GameTest
    {
        // 生活区夜晚的野生动物（wildlife.gcfg）随地图创建；希德往下走，广场猫抖耳朵，兔子跳走后消失
        [Fact]
        public void CatTwitchesAndHareRunsAwayWhenHeroComes()
        {
            // One screen dump is taken on arrival and one after walking down 60 frames and waiting
            // 120.
            var (_, output) = Play(NewGame + RideElevator + "screen\n" + Walk("S", 60) + "wait 120\nscreen\n", 10);
            int arrive = output.IndexOf("创建地图：生活区");
            Assert.True(arrive > 0);
            string after = output.Substring(arrive);
            Assert.Contains("CatSquare(Clone)1切换到AI状态-静止", after);
            // The first and last living-area dump headers bound the arrival dump. The hare must be
            // in it, but nowhere after the last header.
            int first = after.IndexOf("生活区(Clone)\n");
            int last = after.LastIndexOf("生活区(Clone)\n");
            Assert.Contains("\n  Hare(Clone)2\n", after.Substring(first, last - first));
            string walked = after.Substring(last);
            // These state changes may appear anywhere from the first dump onward.
            Assert.Contains("CatSquare(Clone)1切换到耳朵抖动状态", after.Substring(first));
            Assert.Contains("Hare(Clone)2切换到移动状态", after.Substring(first));
            Assert.Contains("\n  CatSquare(Clone)1\n", walked);
            Assert.DoesNotContain("Hare(Clone)2", walked);
            Assert.DoesNotContain("[Exception]", output);
        }

        // 存档里希德只剩 1 点血；读档后从初始房间的铁门进副本关卡1_3，站着不动，史莱姆打死他：死亡状态打开 UIGameOver（死于史莱姆攻击）；
        // “读取游戏”读回最新的存档
        [Fact]
        public void SlimeKillsHeroAndGameOverLoadsSave()
        {
            // The hero's HP in the save is set to 1, so one slime hit is enough.
            string dir = SaveDir(change: save => save.playerData.infoDic[EPlayerId.希德].attr.HP = 1);
            // The hero stands still for 600 frames, then clicks the load button on the game-over
            // screen.
            var (_, output) = Play(Load + ToDungeon + "wait 600\nscreen\nclick loadBtn\nwait 400\nscreen\n", 10, dir);
            int dead = output.IndexOf("希德(Clone)死亡，死于史莱姆");
            Assert.True(dead > 0);
            Assert.Contains("OpenUI:UIGameOver", output.Substring(dead));
            Assert.Contains("Content \"死于史莱姆攻击\"", output);
            // The game-over UI must close after the death, and the initial room must be created
            // after that close.
            int closed = output.IndexOf("CloseUI:UIGameOver");
            Assert.True(closed > dead);
            Assert.Contains("创建地图：初始房间", output.Substring(closed));
            Assert.DoesNotContain("[Exception]", output);
        }

        // 采集点与宝箱：酒馆二楼的绿水晶（资源51）走近出现交互提示，按E采集，水晶进背包并提示；床边的宝箱（资源50）按E打开，掉落的金币进背包并提示
        [Fact]
        public void CrystalAndChestGiveItems()
        {
            // Walking left 60 reaches the crystal. Walking right 80 and up 20 then reaches the
            // chest, with E and a screen dump at each stop.
            string input = NewGame + Doors + "click 酒馆二楼-铁门\nwait 200\nkey RightShift\nwait 2\n"
                + Walk("A", 60) + "wait 10\nscreen\nkey E\nwait 200\nscreen\n" + Walk("D", 80) + Walk("W", 20) + "wait 10\nkey E\nwait 200\nscreen\n";
            var (_, output) = Play(input, 10);
            Assert.Contains("资源51创建", output);
            Assert.Contains("资源50创建", output);
            Assert.Contains("      绿水晶(Clone)\n        InteractiveOk(Clone)", output);
            // The last UI_Root begins the final dump. The crystal message must come before it and
            // the chest's gold after it.
            int chest = output.LastIndexOf("UI_Root(Clone)");
            Assert.Contains("ItemLabel \"获取道具: 绿水晶 x 1\"", output.Substring(0, chest));
            Assert.Contains("ItemLabel \"获取道具: 金币 x 100\"", output.Substring(chest));
            Assert.DoesNotContain("[Exception]", output);
        }

        // 可破坏点：副本关卡1_3 铁门旁的木箱（资源52），希德射击打碎它，掉出的金币落在地上，走过去捡起进背包
        [Fact]
        public void CrateBreaksAndDroppedGoldIsPickedUp()
        {
            // Three shots 10 frames apart break the crate, then walking right 40 frames picks up
            // the gold.
            var (_, output) = Play(NewGame + ToDungeon + Repeat("key Mouse0\nwait 10\n", 3) + "wait 60\nscreen\n" + Walk("D", 40) + "wait 30\nscreen\n", 10);
            Assert.Contains("资源52创建", output);
            // The dropped gold node in the screen dump marks the break, and the pickup message
            // must follow it.
            int broken = output.IndexOf("\n  物品:金币\n");
            Assert.True(broken > 0);
            Assert.Contains("ItemLabel \"获取道具: 金币 x 10\"", output.Substring(broken));
            Assert.DoesNotContain("[Exception]", output);
        }
    }
}
