/*
 * Drives the game with scripted input and checks the captured text for using, equipping, buying,
 * crafting, respeccing, strengthening and carving items. Most tests go through LoadBag, which
 * writes a save with a fixed bag and then replays Load followed by the test's own input; the rest
 * start a new game or a story route. Each test finds a UI dump by searching for its name in the
 * output and splits the text there. Assertions before a split point then describe the screen
 * before an action, and those after it describe the screen afterwards.
 */
using Xunit;
using static LORVETRO.Tests.GameRun;

namespace LORVETRO.Tests
{
    public class ItemsTests : GameTest
    {
        // 读手动存档（希德在 map，100 金币）后输入 input；背包：3 个伤药（口袋第 1 格）、1 个赤藓矿石碎片、饰品“形”、
        // 栗子牛奶食谱、2 个生栗子和 1 个白糖；希德体力 10
        string LoadBag(string input, EGameMap map = EGameMap.初始房间)
        {
            // SaveDir runs this callback on the save before writing it. The tests' expected counts
            // follow from these stacks: potions start at 3, the two cooking materials at 2 and 1,
            // and the ore at 1.
            string dir = SaveDir(map, save =>
            {
                save.bagData.AddItem(new ItemData(90, 3, EItemType.消耗));
                save.bagData.AddItem(new ItemData(200, 1, EItemType.材料));
                save.bagData.AddItem(new ItemData(46, 1, EItemType.饰品));
                save.bagData.AddItem(new ItemData(400, 1, EItemType.食谱));
                save.bagData.AddItem(new ItemData(201, 2, EItemType.材料));
                save.bagData.AddItem(new ItemData(205, 1, EItemType.材料));
                // HP is lowered to 10 on the stored player info. Writing id 90 into pocket slot 0
                // is what ties key Alpha1 to the potion stack.
                PlayerInfo sid = save.playerData.infoDic[EPlayerId.希德];
                sid.attr.HP = 10;
                sid.pocket.idList[0] = 90;
            });
            // The exit code from Play is dropped; callers get only the output text.
            return Play(Load + input, 10, dir).output;
        }

        // 副本里按 1 用掉口袋第 1 格的伤药，按 2 的空格子什么也不用；再按 B 打开背包，选中伤药“使用”，又用掉一个
        [Fact]
        public void QuickSlotAndBagUsePotions()
        {
            // The first bag dump comes after both quick-slot keys and the second after useBtn. So
            // 3 potions minus one from Alpha1 shows x2, and minus one more from the bag shows x1.
            string output = LoadBag("wait 200\nclick return\nwait 10\nkey Alpha1\nwait 5\nkey Alpha2\nwait 5\nkey B\nwait 10\nscreen\nclick 伤药\nwait 3\nclick useBtn\nwait 5\nscreen\n", EGameMap.关卡1_3);
            Assert.Contains("OpenUI:UIBag", output);
            // LastIndexOf finds the second bag dump. Text before it holds the first dump with x2,
            // and text from it on holds the second with x1.
            int used = output.LastIndexOf("UIBag\n");
            Assert.Contains("伤药\n              name \"伤药\"\n              num \"x2\"", output.Substring(0, used));
            Assert.Contains("伤药\n              name \"伤药\"\n              num \"x1\"", output.Substring(used));
            Assert.Contains("describeLabel \"恢复50点生命值。\"", output);
            NoExceptionAfter(output, "CloseUI:UIGuide");
        }

        // Esc 打开暂停菜单，进角色界面，列出希德的装配，基础武器换成希德剑；Esc 退回菜单，再按一次关闭菜单；
        // 再从菜单打开角色界面，装配与 HP 照常显示
        [Fact]
        public void RoleScreenChangesBasicWeapon()
        {
            // open is used twice: for the first role screen, and again at the end after the menu
            // has closed, to show the role screen a third time.
            string open = "key Escape\nwait 10\nclick RoleBtn\nwait 30\nscreen\n";
            var (_, output) = Play(NewGame + open + "click 基础武器\nwait 5\nclick 希德剑\nwait 3\nclick settingBtn\nwait 5\nscreen\n"
                + Repeat("key Escape\nwait 10\n", 3) + open, 10);
            // Three screen commands produce three UIRole dumps, so splitting gives 4 pieces.
            // screens[1] is the first screen, screens[2] is the one after the swap, and screens[3]
            // is the reopened one.
            string[] screens = output.Split("\n  UIRole\n");
            Assert.Equal(4, screens.Length);
            Assert.Contains("itemName \"钉枪\"", screens[1]);
            Assert.Contains("attributePrefab(Clone) \"等级: 1\"", output);
            Assert.Contains("itemName \"希德剑\"", screens[2]);
            Assert.Contains("itemName \"希德剑\"", screens[3]);
            Assert.Contains("hPNum \"[b]HP: 100 / 100[/b]\"", screens[3]);
            Assert.Contains("CloseUI:UIRole\nOpenUI:UIMenu\nCloseUI:UIMenu\n", output);
            NoExceptionAfter(output, "OpenUI:UIMenu");
        }

        // 黑市商人（调试面板）：100 金币买不起急速齿轮（300），交易按钮不响应；买一个好伤药（80）：商人少一个，背包多一个，剩 20 金币
        [Fact]
        public void MerchantSellsOnlyForEnoughGold()
        {
            // buy is a format template whose {0} becomes the item name. Each purchase selects the
            // item, presses deal and confirms.
            string buy = "click {0}\nwait 3\nclick dealBtn\nwait 5\nclick btnConfirm\nwait 5\n";
            string output = LoadBag(DebugUI + "click 打开黑市商人UI\nwait 10\n" + string.Format(buy, "急速齿轮") + string.Format(buy, "好伤药") + "screen\n");
            // Counted only from the deal screen's opening, exactly one global tip may open across
            // both purchase attempts.
            int open = output.IndexOf("OpenUI:UIDeal");
            Assert.Equal(1, Count(output.Substring(open), "OpenUI:UIGlobalTip"));
            string deal = output.Substring(output.LastIndexOf("UIDeal\n"));
            Assert.Contains("label \"[b]黑市商人[/b]\"", deal);
            // The expensive item stays x1 because it was not bought. Both x2 and x1 for the cheap
            // potion appear in the same dump, one for the merchant and one for the bag, and gold
            // reads 100 − 80 = 20.
            Assert.Contains("急速齿轮\n              name \"急速齿轮\"\n              num \"x1\"", deal);
            Assert.Contains("好伤药\n              name \"好伤药\"\n              num \"x2\"", deal);
            Assert.Contains("好伤药\n              name \"好伤药\"\n              num \"x1\"", deal);
            Assert.Contains("playerMoney \"20\"", deal);
            NoExceptionAfter(output, "OpenUI:UIDeal");
        }

        // 炼金把两个伤药和 20 金币炼成好伤药，动画结束时放进背包并显示结果；只剩一个伤药，再炼时开始按钮不响应（不开始炼金动画）
        [Fact]
        public void AlchemyMakesPotionOnlyWithMaterials()
        {
            // make ends with "wait " so the caller appends the length. That is 90 after the first
            // start so the animation can finish, and 10 after the second, which must start
            // nothing.
            string make = "click 1\nwait 3\nclick startButton\nwait ";
            string output = LoadBag(DebugUI + "click 打开炼金UI\nwait 10\n" + make + "90\n" + make + "10\nscreen\n");
            Assert.Contains("OpenUI:UIAlchemy", output);
            string alchemy = output.Substring(output.LastIndexOf("UIAlchemy\n"));
            // The first craft takes 2 of 3 potions and 20 of 100 gold. That leaves the counters at
            // 2 / 1 and 20 / 80, and with only 1 of 2 potions the second start does nothing.
            Assert.Contains("hasNumValue \"1\"", alchemy);
            Assert.Contains("number \"2 / 1\"", alchemy);
            Assert.Contains("number \"20 / 80\"", alchemy);
            Assert.Contains("resultLabel \"好伤药 x 1\"", alchemy);
            Assert.Contains("startButton", alchemy);
            NoExceptionAfter(output, "OpenUI:UIAlchemy");
        }

        // 烹饪（调试面板）：栗子牛奶食谱用两个生栗子和一个白糖做出栗子牛奶；食材用完，再做时开始按钮不响应（不开始烹饪动画）
        [Fact]
        public void CookingMakesFoodOnlyWithIngredients()
        {
            // Same pattern as alchemy: select, start, then a wait whose length the caller appends.
            string make = "click 400\nwait 3\nclick startButton\nwait ";
            string output = LoadBag(DebugUI + "click 打开烹饪UI\nwait 10\n" + make + "90\n" + make + "10\nscreen\n");
            Assert.Contains("OpenUI:UICooking", output);
            string cooking = output.Substring(output.LastIndexOf("UICooking\n"));
            Assert.Contains("hasNumValue \"1\"", cooking);
            // The first cook uses up both chestnuts and the sugar, so both counters drop to 0
            // against needs of 2 and 1.
            Assert.Contains("number \"2 / 0\"", cooking);
            Assert.Contains("number \"1 / 0\"", cooking);
            Assert.Contains("startButton", cooking);
            NoExceptionAfter(output, "OpenUI:UICooking");
        }

        // 新游戏里对凡妮莎选“听听看”得 1 点街头习性；凯夏的“调整戏剧属性”（50 金币，接受委托的奖励够付）：0 点的热血笨蛋按不了减号；
        // 街头习性减一点、理性思考加一点，确认后重开仍是 0 和 1
        [Fact]
        public void RespecMovesOnePoint()
        {
            // respec talks, moves the option cursor down four times and confirms. It is reused
            // after confirming to reopen the reset screen, so the saved values can be read back.
            string respec = "key E\nwait 200\n" + Repeat("key S\nwait 2\n", 4) + "key E\nwait 30\n";
            var (_, output) = Play(NewGame + WalkToVanessa + Accept + Walk("D", 30) + RideElevator + Walk("S", 38) + "wait 10\n" + respec + "screen\nclick 热血笨蛋\nwait 3\nclick Left\nwait 3\n"
                + "click 街头习性\nwait 3\nclick Left\nwait 3\nclick 理性思考\nwait 3\nclick Right\nwait 3\nclick btnOk\nwait 5\nclick btnConfirm\nwait 10\n"
                + respec + "screen\n", 10);
            Assert.Contains("对话选项：90101", output);
            Assert.Contains("对话选项：10204", output);
            // The last reset dump is the reopened one. The text before it shows street habit at 1
            // from the dialog choice; after it, street habit is 1 − 1 = 0, rational thinking is 0
            // + 1 = 1, and the refused minus leaves hot-blooded at 0.
            int moved = output.LastIndexOf("UIAttributeReset\n");
            Assert.Contains("街头习性\n        title \"街头习性\"\n        value \"1\"", output.Substring(0, moved));
            Assert.Contains("OpenUI:UIGlobalTip", output);
            Assert.Contains("街头习性\n        title \"街头习性\"\n        value \"0\"", output.Substring(moved));
            Assert.Contains("理性思考\n        title \"理性思考\"\n        value \"1\"", output.Substring(moved));
            Assert.Contains("热血笨蛋\n        title \"热血笨蛋\"\n        value \"0\"", output.Substring(moved));
            NoExceptionAfter(output, "OpenUI:UIAttributeReset");
        }

        // 强化钉枪的“打磨”（扣 1 个矿石和 50 金币）；矿石用完，再强化时按钮不响应；重置路线退回矿石
        [Fact]
        public void StrengthenOnlyWithOreAndResetLine()
        {
            // The strengthen button is pressed twice but there is only one ore. The dump therefore
            // shows 1/3 progress, ore 0/1 and gold 50/50 (100 − 50).
            string strengthen = "click strengthenBtn\nwait 5\n";
            string output = LoadBag(DebugUI + "click 打开强化UI\nwait 10\nclick 钉枪\nwait 3\nclick 打磨\nwait 3\n" + strengthen + strengthen + "screen\n"
                + "click resetBtn\nwait 5\nclick btnConfirm\nwait 5\nclick btnConfirm\nwait 5\nclick 打磨\nwait 3\nscreen\n");
            Assert.Contains("OpenUI:UIEquipStrengthen", output);
            // The last strengthen dump follows the reset with its two confirms. There the ore cost
            // reads 1/1 again because the reset returned it.
            int reset = output.LastIndexOf("UIEquipStrengthen\n");
            string strengthened = output.Substring(0, reset);
            Assert.Contains("time \"1/3\"", strengthened);
            Assert.Contains("赤藓矿石碎片 0/1", strengthened);
            Assert.Contains("金币 50/50", strengthened);
            Assert.Contains("赤藓矿石碎片 1/1", output.Substring(reset));
            NoExceptionAfter(output, "OpenUI:UIEquipStrengthen");
        }

        // 剧情里托莉加入、击杀第一只怪物的任务奖励经验，托莉升到 2 级得 1 个技能点；刻之技艺里强化“洪刃”用掉它，重置后退回
        [Fact]
        public void ToriSkillStrengthenAndReset()
        {
            string input = ToriJoins + "key F\nwait 200\n" + Repeat("key Mouse0\nwait 10\n", 5) + "wait 100\n"
                + "key Escape\nwait 10\nclick RoleBtn\nwait 30\nclick 红莲\nwait 10\nclick 刻之技艺\nwait 10\nclick 洪刃\nwait 5\nclick strengthenBtn\nwait 10\nscreen\n"
                + "click resetBtn\nwait 5\nclick btnConfirm\nwait 10\nscreen\n";
            var (_, output) = Play(input, 10);
            Assert.Contains("红莲(Clone)等级提升 1-2", output);
            // The last role dump comes after the reset. Text before it shows 0 skill points once
            // 洪刃 used the one gained, and text from it on shows 1 point back.
            int reset = output.LastIndexOf("UIRole\n");
            string strengthened = output.Substring(0, reset);
            Assert.Contains("UIButton(Clone) \"托莉\"", strengthened);
            Assert.Contains("levelNum \"Lv 1\"", strengthened);
            Assert.Contains("itemName \"剩余技能点: [b]0[/b]\"", strengthened);
            Assert.Contains("itemName \"剩余技能点: [b]1[/b]\"", output.Substring(reset));
            NoExceptionAfter(output, "OpenUI:UIMenu");
        }

        // 角色界面把饰品“形”装进饰品槽 1，再在刻纹界面给它铸刻第一道纹路（扣 1 个矿石）
        [Fact]
        public void OrnamentEquipAndRestructure()
        {
            // The role screen is opened with the console command ui UIRole. Two Escapes follow
            // before the debug panel's carving screen is used.
            string output = LoadBag("ui UIRole\nwait 30\nclick 饰品 1\nwait 5\nclick 形\nwait 3\nclick settingBtn\nwait 5\nscreen\nkey Escape\nwait 5\nkey Escape\nwait 10\n"
                + DebugUI + "click 打开重铸UI\nwait 10\nclick 形\nwait 3\nclick 1\nwait 3\nclick startMaking\nwait 5\nclick btnConfirm\nwait 5\nscreen\n");
            Assert.Contains("kind \"饰品 1\"\n              kindIcon\n              itemIcon\n              itemName \"形\"", output);
            Assert.Contains("OpenUI:UIAccessoryPro", output);
            string pro = output.Substring(output.LastIndexOf("UIAccessoryPro\n"));
            // Which pattern the first carving gets is not fixed, so a regex accepts any of three
            // names in slot 1.
            Assert.Matches("strengthenGrid\n        1\n          name \"(坚韧纹|锋锐纹|迅捷纹)\"", pro);
            // The single ore is spent on the first carving, leaving 0 of 1.
            Assert.Contains("赤藓矿石碎片 0 / 1", pro);
            NoExceptionAfter(output, "OpenUI:UIRole");
        }
    }
}
