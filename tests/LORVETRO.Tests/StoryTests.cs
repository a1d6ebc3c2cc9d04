/*
 * Plays story routes from a new game or a prepared save. It checks logged dialog, movie, mission
 * and murmur events plus dumps of the dialog, shop, strengthen, log and illustration screens.
 * Routes are built from shared input pieces such as WalkToVanessa, Accept, RideElevator and Talk,
 * so a change in map layout or dialog order affects several tests at once.
 */
using Xunit;
using static LORVETRO.Tests.GameRun;

namespace LORVETRO.Tests
{
    // 剧情：全局流程让凡妮莎在初始房间出场；与她交互播放委托演出（图片、屏幕文字、对白和选项），
    // 对白结束的后续演出打开教程；靠近她时有自语；跟随的托莉在初始房间说随机自语
    public class StoryTests : GameTest
    {
        /// <summary>
        /// Talk presses the interact key and then waits, which gives the dialog time to appear
        /// before the next key is read.
        /// </summary>
        const string Talk = "key E\nwait 200\n";

        // 生活区的凯夏（铁匠）的对话列出强化、重铸、装备、属性洗点、交易和离开；调试面板加金币、过半天（商店第二天起有货）。
        // 选“交易”打开她的店（矿石、伤药、饰品扣），买一个赤藓矿石碎片；再选“强化武器”，钉枪的“打磨”用掉它
        [Fact]
        public void DialogOptionOpensServiceScreen()
        {
            string cheats = "key RightShift\nwait 2\nclick 展示修改属性区域\nwait 2\nclick 金币+1000\nwait 2\nclick 时间+半天\nwait 2\nclick 隐藏修改属性区域\nwait 2\nkey RightShift\nwait 2\n";
            string toKaixia = RideElevator + Walk("S", 38) + "wait 10\n" + Talk;
            // The number of S presses before E chooses the dialog option: five for trade here, one
            // after Escape and Talk reopen the dialog. Reordering the blacksmith's options changes
            // which screen each route opens.
            var (_, output) = Play(NewGame + cheats + toKaixia + "screen\n" + Repeat("key S\nwait 2\n", 5) + "key E\nwait 30\nclick 赤藓矿石碎片\nwait 3\nclick dealBtn\nwait 5\nclick btnConfirm\nwait 5\nscreen\n"
                + "key Escape\nwait 20\n" + Talk + "key S\nwait 2\nkey E\nwait 30\nclick 钉枪\nwait 3\nclick 打磨\nwait 3\nclick strengthenBtn\nwait 5\nscreen\n", 10);
            Assert.Contains("对话：102001", output);
            Assert.Contains("text \"1.强化武器\"", output);
            Assert.Contains("text \"5.交易\"", output);
            Assert.Contains("text \"6.离开\"", output);
            Assert.Contains("对话选项：10206", output);
            // The shop text is cut between the deal and strengthen openings, so x9 ore and the
            // clasp must come from the shop dump. The strengthen check then shows the bought ore
            // already spent, at 0/1.
            int deal = output.IndexOf("OpenUI:UIDeal");
            int strengthen = output.IndexOf("OpenUI:UIEquipStrengthen");
            Assert.True(deal >= 0 && strengthen > deal);
            string shop = output.Substring(deal, strengthen - deal);
            Assert.Contains("label \"[b]凯夏[/b]\"", shop);
            Assert.Contains("赤藓矿石碎片\n              name \"赤藓矿石碎片\"\n              num \"x9\"", shop);
            Assert.Contains("饰品扣\n              name \"饰品扣\"", shop);
            Assert.Contains("对话选项：10201", output);
            Assert.Contains("time \"1/3\"", output.Substring(strengthen));
            Assert.Contains("赤藓矿石碎片 0/1", output.Substring(strengthen));
            Assert.DoesNotContain("[Exception]", output);
        }

        // 靠近凡妮莎时她说一句自语（气泡），出现交互提示；按交互键播放委托演出：图片、屏幕文字，然后是带两个选项的对白；
        // Tab 切换自动播放，鼠标右键打开历史记录（已播的对白只记一次）
        [Fact]
        public void InteractingWithNpcPlaysMovieWithDialog()
        {
            // Tab and the right mouse button come after Talk, so the auto-play label and the
            // history both reflect the dialog already shown.
            var (_, output) = Play(NewGame + WalkToVanessa + "screen\n" + Talk + "key Tab\nwait 5\nkey Mouse1\nwait 10\nscreen\n", 60);
            Assert.Contains("凡妮莎(Clone)创建", output);
            Assert.Contains("自语命中：哟，猎人，来得正好。", output);
            Assert.Contains("BubbleDialog(Clone)", output);
            Assert.Contains("Name \"[b]凡妮莎[/b]\"", output);
            Assert.Contains("读取演出文件：Movies/故事/凡妮莎委托.gmov", output);
            Assert.Contains("OpenUI:UICustom", output);
            Assert.Contains("OpenUI:UIText", output);
            Assert.Contains("对话：900101", output);
            Assert.Contains("label \"[b]凡妮莎[/b]\"", output);
            Assert.Contains("text \"1.听听看\"", output);
            Assert.Contains("text \"2.以后再说\"", output);
            Assert.Contains("label \"自动播放中\"", output);
            Assert.Contains("titleLabel \"[b]历史记录[/b]\"", output);
            // The expected history text uses \r\n line breaks and ends with an empty line pair. A
            // change in newline style or entry format breaks this exact match.
            Assert.Contains("describeLabel \"凡妮莎\r\n猎人，港口那边来了一份新的委托。\r\n\r\n\"", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        // 接受委托后黑市商人出现在生活区；找到他完成任务并得到一瓶伤药，希德说一句得到伤药的自语
        [Fact]
        public void ItemFromMerchantPlaysMurmur()
        {
            // leave moves the cursor down three times and confirms, closing the merchant's dialog
            // after the mission step.
            string leave = "key S\nwait 2\nkey S\nwait 2\nkey S\nwait 2\nkey E\nwait 60\n";
            var (_, output) = Play(NewGame + WalkToVanessa + Accept + Walk("D", 30) + RideElevator + Walk("A", 25) + "wait 10\n" + Talk + leave, 10);
            Assert.Contains("黑市商人(Clone)创建", output);
            Assert.Contains("任务命中：凡妮莎的委托/寻找黑市商人", output);
            Assert.Contains("自语命中：伤药备好了，心里踏实多了。", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        // 读手动存档，托莉（红莲）在初始房间跟随希德；随机自语表 900 号的条件是地图名（初始房间），
        // 每隔自语间隔（30 秒）有一半机会说出：她头上的气泡显示这句话（气泡约 2.5 秒，每 140 帧看一次屏幕）
        [Fact]
        public void ToriFollowingSaysRandomMurmur()
        {
            // The save opens character 2 and Tori and makes Tori the current companion. Her role
            // entry is placed at (1, 0, 0) in the starting map, so she is created with the map on
            // load.
            string dir = SaveDir(change: save =>
            {
                save.OpenCharacter(2);
                save.OpenCharacter((int)EPlayerId.红莲);
                save.currentShiLingId = EPlayerId.红莲;
                save.originMapData.roleList.Add(new TempRoleData { characterId = (int)EPlayerId.红莲, pos = new SVector3(1, 0, 0) });
            });
            // Thirty dumps spread over several murmur intervals give the even-chance murmur more
            // than one try to show up in a dump.
            var (_, output) = Play(Load + "wait 1500\n" + Repeat("wait 140\nscreen\n", 30), 10, dir);
            Assert.Contains("红莲(Clone)切换到AI状态-跟随", output);
            int line = output.IndexOf("text \"这个房间好安静啊。\"");
            Assert.True(line > 0);
            // 这一行在托莉（地图下的 红莲(Clone)）头上的气泡里
            string before = output.Substring(0, line);
            // This takes the text from the last top-level 红莲(Clone) node before the line. If no
            // other two-space-indented node follows it, the line sits inside her subtree, where
            // the bubble must hang under the head grid.
            string tori = before.Substring(before.LastIndexOf("\n  红莲(Clone)\n") + 1);
            Assert.DoesNotMatch("\n  \\S", tori);
            Assert.Contains("    Model\n      Head\n        HeadGrid(Clone)\n        BubbleDialog(Clone)(Clone)\n", tori);
            NoExceptionAfter(output, "读档");
        }

        // 选“听听看”接到下一句对白，对白结束关闭对话并由后续演出打开移动交互教程；支线任务完成（奖励金币），
        // HUD 显示新任务，U 键日志里列出“凡妮莎的委托”
        [Fact]
        public void AcceptingRequestAddsMissionToLog()
        {
            var (_, output) = Play(NewGame + WalkToVanessa + Accept + "key U\nwait 20\nscreen\n", 60);
            Assert.Contains("对话选项：90101", output);
            Assert.Contains("对话：900102", output);
            Assert.Contains("读取演出文件：Movies/故事/凡妮莎教程.gmov", output);
            Assert.Contains("OpenUI:UIGuide", output);
            Assert.Contains("CloseUI:UIDialog", output);
            Assert.Contains("任务命中：凡妮莎的委托/接受委托", output);
            Assert.Contains("taskText \"去港口找黑市商人\"", output);
            Assert.Contains("ItemLabel \"获取道具: 金币 x 100\"", output);
            Assert.Contains("content \"凡妮莎的委托\"", output);
            Assert.Contains("client \"委托人凡妮莎\"", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        // 对话过的角色解锁图鉴
        [Fact]
        public void TalkedNpcAppearsInIllustration()
        {
            // Talk alone unlocks the entry; no dialog option is chosen before the illustration
            // screen opens.
            var (_, output) = Play(NewGame + WalkToVanessa + Talk + "ui UIIllustration\nwait 20\nscreen\n", 60);
            Assert.Contains("OpenUI:UIIllustration", output);
            Assert.Contains("content \"凡妮莎\"", output);
            Assert.Contains("nameLabel \"[b]凡妮莎[/b]\"", output);
        }
    }
}
