using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Xunit;

namespace LORVETRO.Tests
{
    public class WildlifeTests
    {
        static string Walk(string key, int frames)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < frames; i++)
            {
                sb.Append("key ").Append(key).Append("\nwait 1\n");
            }
            return sb.ToString();
        }

        // 新游戏，初始房间的升降机到生活区（夜晚）
        static readonly string ToLivingArea = "click btnNew\nwait 400\n" + Walk("W", 45) + "wait 10\nkey E\nwait 30\nkey Return\nwait 300\n";

        // C5：生活区夜晚的野生动物（wildlife.gcfg）随地图创建；希德往下走，广场猫抖耳朵，兔子跳走后消失
        [Fact]
        public void CatTwitchesAndHareRunsAwayWhenHeroComes()
        {
            var (_, output) = GameRun.Play(ToLivingArea + "screen\n" + Walk("S", 60) + "wait 120\nscreen\n", 10);
            int arrive = output.IndexOf("创建地图：生活区");
            Assert.True(arrive > 0);
            string after = output.Substring(arrive);
            Assert.Contains("CatSquare(Clone)1切换到AI状态-静止", after);
            int first = after.IndexOf("生活区(Clone)\n");
            int last = after.LastIndexOf("生活区(Clone)\n");
            Assert.Contains("\n  Hare(Clone)2\n", after.Substring(first, last - first));
            string walked = after.Substring(last);
            Assert.Contains("CatSquare(Clone)1切换到耳朵抖动状态", after.Substring(first));
            Assert.Contains("Hare(Clone)2切换到移动状态", after.Substring(first));
            Assert.Contains("\n  CatSquare(Clone)1\n", walked);
            Assert.DoesNotContain("Hare(Clone)2", walked);
            Assert.DoesNotContain("[Exception]", output);
        }

        // A8：存档里希德只剩 1 点血；读档后从初始房间的铁门进副本关卡1_3，站着不动，史莱姆打死他：死亡状态打开 UIGameOver（死于史莱姆攻击）；
        // “读取游戏”读回最新的存档，“返回首页”回到标题
        [Theory]
        [InlineData("loadBtn", "创建地图：初始房间")]
        [InlineData("homeBtn", "OpenUI:UIMain")]
        public void SlimeKillsHeroAndGameOverOpens(string button, string after)
        {
            string dir = GameRun.NewSaveDir();
            Directory.CreateDirectory(Path.Combine(dir, "SaveDir"));
            UnityEngine.Host.DataPath = GameRun.DataDir;
            FTConfig.Init();
            SaveData save = new SaveData();
            save.OpenCharacter(1);
            save.currentDay = 1;
            save.currentTimePeriod = ETimePeriod.白天;
            save.originMapData = new TempMapData(EGameMap.初始房间);
            save.originMapData.roleList.Add(new TempRoleData { characterId = 1, pos = new SVector3(0, 0, 0) });
            save.playerData.infoDic[EPlayerId.希德].attr.HP = 1;
            save.saveInfo = new SaveFileInfo(1, ESavetype.手动存档, EGameMap.初始房间) { name = "濒死" };
            ManualSave manual = new ManualSave();
            manual.SetSave(save);
            using (FileStream fs = File.Create(Path.Combine(dir, "SaveDir", "Manual.gsave")))
            {
                new BinaryFormatter().Serialize(fs, manual);
            }
            string input = "click btnContinue\nwait 10\nkey Return\nwait 3\nclick btnConfirm\nwait 400\n" + Walk("D", 40) + "wait 10\nkey E\nwait 260\nclick return\nwait 600\nscreen\nclick " + button + "\nwait 400\nscreen\n";
            var (_, output) = GameRun.Play(input, 10, dir);
            int dead = output.IndexOf("希德(Clone)死亡，死于史莱姆");
            Assert.True(dead > 0);
            Assert.Contains("OpenUI:UIGameOver", output.Substring(dead));
            Assert.Contains("Content \"死于史莱姆攻击\"", output);
            int closed = output.IndexOf("CloseUI:UIGameOver");
            Assert.True(closed > dead);
            Assert.Contains(after, output.Substring(closed));
            Assert.DoesNotContain("[Exception]", output);
        }

        // C5 采集点：酒馆二楼的绿水晶（资源51），走近出现交互提示，按E采集，水晶进背包并提示
        [Fact]
        public void CrystalIsCollectedIntoBag()
        {
            string input = "click btnNew\nwait 400\nkey RightShift\nwait 2\nclick 展示可跳转门口\nwait 2\nclick 酒馆二楼-铁门\nwait 200\nkey RightShift\nwait 2\n"
                + Walk("A", 60) + "wait 10\nscreen\nkey E\nwait 200\nscreen\n";
            var (_, output) = GameRun.Play(input, 10);
            Assert.Contains("资源51创建", output);
            Assert.Contains("      绿水晶(Clone)\n        InteractiveOk(Clone)", output);
            Assert.Contains("ItemLabel \"获取道具: 绿水晶 x 1\"", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        // C5 可破坏点：副本关卡1_3 铁门旁的木箱（资源52），希德射击打碎它，掉出的金币落在地上，走过去捡起进背包
        [Fact]
        public void CrateBreaksAndDroppedGoldIsPickedUp()
        {
            StringBuilder shots = new StringBuilder();
            for (int i = 0; i < 3; i++)
            {
                shots.Append("key Mouse0\nwait 10\n");
            }
            string input = "click btnNew\nwait 400\n" + Walk("D", 40) + "wait 10\nkey E\nwait 260\nclick return\n" + shots + "wait 60\nscreen\n" + Walk("D", 40) + "wait 30\nscreen\n";
            var (_, output) = GameRun.Play(input, 10);
            Assert.Contains("资源52创建", output);
            int broken = output.IndexOf("\n  物品:金币\n");
            Assert.True(broken > 0);
            Assert.Contains("ItemLabel \"获取道具: 金币 x 10\"", output.Substring(broken));
            Assert.DoesNotContain("[Exception]", output);
        }
    }
}
