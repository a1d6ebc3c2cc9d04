using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace LORVETRO.Tests
{
    public class ItemsTests
    {
        // 读 1 号手动存档：标题“继续游戏”→ 读档界面确认 → 进入地图
        const string Load = "click btnContinue\nwait 10\nkey Return\nwait 3\nclick btnConfirm\nwait 200\n";

        // 存档目录里放一个手动存档：希德在 map（默认初始房间），第 1 天，1000 金币，体力 10，街头习性 1 点，背包 3 个伤药（口袋第 1 格）、
        // 5 个赤藓矿石碎片和饰品“形”
        static string SaveDirWithBag(EGameMap map = EGameMap.初始房间)
        {
            string dir = GameRun.NewSaveDir();
            Directory.CreateDirectory(Path.Combine(dir, "SaveDir"));
            UnityEngine.Host.DataPath = GameRun.DataDir;
            FTConfig.Init();
            SaveData save = new SaveData();
            save.OpenCharacter(1);
            save.currentDay = 1;
            save.currentTimePeriod = ETimePeriod.白天;
            save.playerData.goldCoin = 1000;
            save.characterStyle.jieTou = 1;
            save.originMapData = new TempMapData(map);
            save.originMapData.roleList.Add(new TempRoleData { characterId = 1, pos = new SVector3(0, 0, 0) });
            save.bagData.AddItem(new ItemData(90, 3, EItemType.消耗));
            save.bagData.AddItem(new ItemData(200, 5, EItemType.材料));
            save.bagData.AddItem(new ItemData(46, 1, EItemType.饰品));
            PlayerInfo sid = save.playerData.infoDic[EPlayerId.希德];
            sid.attr.HP = 10;
            sid.pocket.idList[0] = 90;
            save.saveInfo = new SaveFileInfo(1, ESavetype.手动存档, map) { name = "背包" };
            ManualSave manual = new ManualSave();
            manual.SetSave(save);
            using (FileStream fs = File.Create(Path.Combine(dir, "SaveDir", "Manual.gsave")))
            {
                new BinaryFormatter().Serialize(fs, manual);
            }
            return dir;
        }

        // 从这一行（工作开始时游戏打印的日志）起没有游戏脚本的异常
        static void NoExceptionAfter(string output, string mark)
        {
            int start = output.IndexOf(mark);
            Assert.True(start >= 0, mark);
            Assert.DoesNotContain("[Exception]", output.Substring(start));
        }

        // D1：副本里按 1 用掉口袋第 1 格的伤药，再按 B 打开背包，选中伤药“使用”，又用掉一个
        [Fact]
        public void QuickSlotAndBagUsePotions()
        {
            string input = Load + "wait 400\nclick return\nwait 10\nkey Alpha1\nwait 5\nkey B\nwait 10\nscreen\nclick 伤药\nwait 3\nclick useBtn\nwait 5\nscreen\n";
            var (_, output) = GameRun.Play(input, 10, SaveDirWithBag(EGameMap.关卡1_3));
            Assert.Contains("OpenUI:UIBag", output);
            int used = output.LastIndexOf("UIBag\n");
            Assert.Contains("伤药\n              name \"伤药\"\n              num \"x2\"", output.Substring(0, used));
            Assert.Contains("伤药\n              name \"伤药\"\n              num \"x1\"", output.Substring(used));
            Assert.Contains("describeLabel \"恢复50点生命值。\"", output);
            NoExceptionAfter(output, "CloseUI:UIGuide");
        }

        // D2/D3：Esc 菜单打开角色界面，列出希德的装配，基础武器换成希德剑
        [Fact]
        public void RoleScreenChangesBasicWeapon()
        {
            var (_, output) = GameRun.Play("click btnNew\nwait 400\nkey Escape\nwait 10\nclick RoleBtn\nwait 30\nscreen\nclick 基础武器\nwait 5\nclick 希德剑\nwait 3\nclick settingBtn\nwait 5\nscreen\n", 10);
            Assert.Contains("OpenUI:UIRole", output);
            int changed = output.LastIndexOf("UIRole\n");
            Assert.Contains("itemName \"钉枪\"", output.Substring(0, changed));
            Assert.Contains("attributePrefab(Clone) \"等级: 1\"", output);
            Assert.Contains("itemName \"希德剑\"", output.Substring(changed));
            NoExceptionAfter(output, "OpenUI:UIMenu");
        }

        // D6：黑市商人（调试面板）买一个好伤药：商人少一个，背包多一个，扣 80 金币
        [Fact]
        public void MerchantSellsPotion()
        {
            string input = Load + "key RightShift\nwait 2\nclick 展示UI功能入口\nwait 2\nclick 打开黑市商人UI\nwait 10\nclick 好伤药\nwait 3\nclick dealBtn\nwait 5\nclick btnConfirm\nwait 5\nscreen\n";
            var (_, output) = GameRun.Play(input, 10, SaveDirWithBag());
            Assert.Contains("OpenUI:UIDeal", output);
            string deal = output.Substring(output.LastIndexOf("UIDeal\n"));
            Assert.Contains("label \"[b]黑市商人[/b]\"", deal);
            Assert.Contains("好伤药\n              name \"好伤药\"\n              num \"x2\"", deal);
            Assert.Contains("好伤药\n              name \"好伤药\"\n              num \"x1\"", deal);
            Assert.Contains("playerMoney \"920\"", deal);
            NoExceptionAfter(output, "OpenUI:UIDeal");
        }

        // D5：炼金把两个伤药和 20 金币炼成好伤药，动画结束时放进背包
        [Fact]
        public void AlchemyMakesPotion()
        {
            string input = Load + "key RightShift\nwait 2\nclick 展示UI功能入口\nwait 2\nclick 打开炼金UI\nwait 10\nclick 1\nwait 3\nclick startButton\nwait 90\nscreen\n";
            var (_, output) = GameRun.Play(input, 10, SaveDirWithBag());
            Assert.Contains("OpenUI:UIAlchemy", output);
            string alchemy = output.Substring(output.LastIndexOf("UIAlchemy\n"));
            Assert.Contains("hasNumValue \"1\"", alchemy);
            Assert.Contains("number \"2 / 1\"", alchemy);
            Assert.Contains("number \"20 / 980\"", alchemy);
            NoExceptionAfter(output, "OpenUI:UIAlchemy");
        }

        // D4：属性洗点（调试面板打开）：0 点的热血笨蛋按不了减号；街头习性减一点、理性思考加一点，确认后重开仍是 0 和 1
        [Fact]
        public void RespecMovesOnePoint()
        {
            string input = Load + "key RightShift\nwait 2\nclick 展示UI功能入口\nwait 2\nclick 打开属性洗点UI\nwait 10\nclick 热血笨蛋\nwait 3\nclick Left\nwait 3\n"
                + "click 街头习性\nwait 3\nclick Left\nwait 3\nclick 理性思考\nwait 3\nclick Right\nwait 3\nclick btnOk\nwait 5\nclick btnConfirm\nwait 10\n"
                + "click 打开属性洗点UI\nwait 10\nscreen\n";
            var (_, output) = GameRun.Play(input, 10, SaveDirWithBag());
            Assert.Contains("OpenUI:UIGlobalTip", output);
            Assert.Contains("街头习性\n        title \"街头习性\"\n        value \"0\"", output);
            Assert.Contains("理性思考\n        title \"理性思考\"\n        value \"1\"", output);
            Assert.Contains("热血笨蛋\n        title \"热血笨蛋\"\n        value \"0\"", output);
            NoExceptionAfter(output, "OpenUI:UIAttributeReset");
        }

        // D4：强化钉枪的“打磨”（扣 1 个矿石和 50 金币），再重置路线退回矿石
        [Fact]
        public void StrengthenAndResetLine()
        {
            string input = Load + "key RightShift\nwait 2\nclick 展示UI功能入口\nwait 2\nclick 打开强化UI\nwait 10\nclick 钉枪\nwait 3\nclick 打磨\nwait 3\nclick strengthenBtn\nwait 5\nscreen\n"
                + "click resetBtn\nwait 5\nclick btnConfirm\nwait 5\nclick btnConfirm\nwait 5\nclick 打磨\nwait 3\nscreen\n";
            var (_, output) = GameRun.Play(input, 10, SaveDirWithBag());
            Assert.Contains("OpenUI:UIEquipStrengthen", output);
            int reset = output.LastIndexOf("UIEquipStrengthen\n");
            string strengthened = output.Substring(0, reset);
            Assert.Contains("time \"1/3\"", strengthened);
            Assert.Contains("赤藓矿石碎片 4/1", strengthened);
            Assert.Contains("金币 950/50", strengthened);
            Assert.Contains("赤藓矿石碎片 5/1", output.Substring(reset));
            NoExceptionAfter(output, "OpenUI:UIEquipStrengthen");
        }

        // D2：剧情里托莉加入、击杀第一只怪物的任务奖励经验，托莉升到 2 级得 1 个技能点；刻之技艺里强化“洪刃”用掉它，重置后退回
        [Fact]
        public void ToriSkillStrengthenAndReset()
        {
            string input = GameRun.ToriJoins + "key F\nwait 200\nkey Mouse0\nwait 10\nkey Mouse0\nwait 10\nkey Mouse0\nwait 10\nkey Mouse0\nwait 100\n"
                + "key Escape\nwait 10\nclick RoleBtn\nwait 30\nclick 红莲\nwait 10\nclick 刻之技艺\nwait 10\nclick 洪刃\nwait 5\nclick strengthenBtn\nwait 10\nscreen\n"
                + "click resetBtn\nwait 5\nclick btnConfirm\nwait 10\nscreen\n";
            var (_, output) = GameRun.Play(input, 10);
            Assert.Contains("红莲(Clone)等级提升 1-2", output);
            int reset = output.LastIndexOf("UIRole\n");
            string strengthened = output.Substring(0, reset);
            Assert.Contains("UIButton(Clone) \"托莉\"", strengthened);
            Assert.Contains("levelNum \"Lv 1\"", strengthened);
            Assert.Contains("itemName \"剩余技能点: [b]0[/b]\"", strengthened);
            Assert.Contains("itemName \"剩余技能点: [b]1[/b]\"", output.Substring(reset));
            NoExceptionAfter(output, "OpenUI:UIMenu");
        }

        // D3：角色界面把饰品“形”装进饰品槽 1，再在刻纹界面给它铸刻第一道纹路（扣 1 个矿石）
        [Fact]
        public void OrnamentEquipAndRestructure()
        {
            string input = Load + "ui UIRole\nwait 30\nclick 饰品 1\nwait 5\nclick 形\nwait 3\nclick settingBtn\nwait 5\nscreen\nkey Escape\nwait 5\nkey Escape\nwait 10\n"
                + "key RightShift\nwait 2\nclick 展示UI功能入口\nwait 2\nclick 打开重铸UI\nwait 10\nclick 形\nwait 3\nclick 1\nwait 3\nclick startMaking\nwait 5\nclick btnConfirm\nwait 5\nscreen\n";
            var (_, output) = GameRun.Play(input, 10, SaveDirWithBag());
            Assert.Contains("kind \"饰品 1\"\n              kindIcon\n              itemIcon\n              itemName \"形\"", output);
            Assert.Contains("OpenUI:UIAccessoryPro", output);
            string pro = output.Substring(output.LastIndexOf("UIAccessoryPro\n"));
            Assert.Matches("strengthenGrid\n        1\n          name \"(坚韧纹|锋锐纹|迅捷纹)\"", pro);
            Assert.Contains("赤藓矿石碎片 4 / 1", pro);
            NoExceptionAfter(output, "OpenUI:UIRole");
        }
    }
}
