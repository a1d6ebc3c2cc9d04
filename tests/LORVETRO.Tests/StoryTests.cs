using System.Text;
using Xunit;

namespace LORVETRO.Tests
{
    // 剧情：全局流程让凡妮莎在初始房间出场；与她交互播放委托演出（图片、屏幕文字、对白和选项），
    // 对白结束的后续演出打开教程；靠近她时有自语
    public class StoryTests
    {
        const string NewGame = "click btnNew\nwait 400\n";

        // 向左走到凡妮莎身边（她站在希德左边 2.5 处）
        static string WalkToVanessa()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < 30; i++)
            {
                sb.Append("key A\nwait 1\n");
            }
            return sb.Append("wait 10\n").ToString();
        }

        const string Talk = "key E\nwait 200\n";

        // 每帧按一次方向键（连续的帧里一直按住）
        static string Walk(string key, int frames)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < frames; i++)
            {
                sb.Append("key ").Append(key).Append("\nwait 1\n");
            }
            return sb.ToString();
        }

        // 从初始房间向上走到升降机，坐到生活区（到达时希德在升降机下方）
        static readonly string RideElevator = Walk("W", 45) + "wait 10\nkey E\nwait 30\nkey Return\nwait 300\n";

        // B4：生活区的凯夏（铁匠）的对话列出强化、重铸、装备、属性洗点和离开，选“强化武器”打开强化界面
        [Fact]
        public void DialogOptionOpensServiceScreen()
        {
            var (_, output) = GameRun.Play(NewGame + RideElevator + Walk("S", 38) + "wait 10\n" + Talk + "screen\nkey S\nwait 2\nkey E\nwait 30\n", 10);
            Assert.Contains("对话：102001", output);
            Assert.Contains("text \"1.强化武器\"", output);
            Assert.Contains("text \"5.离开\"", output);
            Assert.Contains("对话选项：10201", output);
            Assert.Contains("OpenUI:UIEquipStrengthen", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        // B2、B1、B4：靠近出现交互提示，按交互键播放委托演出：图片、屏幕文字，然后是带两个选项的对白；
        // Tab 切换自动播放，鼠标右键打开历史记录
        [Fact]
        public void InteractingWithNpcPlaysMovieWithDialog()
        {
            var (_, output) = GameRun.Play(NewGame + WalkToVanessa() + "screen\n" + Talk + "key Tab\nwait 5\nkey Mouse1\nwait 10\nscreen\n", 60);
            Assert.Contains("凡妮莎(Clone)创建", output);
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
            Assert.DoesNotContain("[Exception]", output);
        }

        // B4、B6：选第二个选项接到下一句对白，对白结束关闭对话并由后续演出打开移动交互教程
        [Fact]
        public void DialogOptionLeadsToNextLineAndGuide()
        {
            string choose = "key S\nwait 2\nkey S\nwait 2\nkey E\nwait 90\n";
            var (_, output) = GameRun.Play(NewGame + WalkToVanessa() + Talk + choose + "key E\nwait 60\nkey E\nwait 60\nscreen\n", 60);
            Assert.Contains("对话选项：90102", output);
            Assert.Contains("对话：900104", output);
            Assert.Contains("读取演出文件：Movies/故事/凡妮莎教程.gmov", output);
            Assert.Contains("OpenUI:UIGuide", output);
            Assert.Contains("CloseUI:UIDialog", output);
            Assert.Contains("      移动交互\n", output.Replace("\r", ""));
            Assert.DoesNotContain("[Exception]", output);
        }

        // B5：靠近凡妮莎时她说一句自语，希德接一句固定小台词
        [Fact]
        public void ApproachingNpcPlaysMurmur()
        {
            var (_, output) = GameRun.Play(NewGame + WalkToVanessa() + "wait 100\nscreen\n", 60);
            Assert.Contains("自语命中：哟，猎人，来得正好。", output);
            Assert.Contains("BubbleDialog(Clone)", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        // B5、B3：接受委托后黑市商人出现在生活区；找到他完成任务并得到一瓶伤药，希德说一句得到伤药的自语
        [Fact]
        public void ItemFromMerchantPlaysMurmur()
        {
            string accept = "key S\nwait 2\nkey E\nwait 90\nkey E\nwait 60\nkey E\nwait 60\nclick return\nwait 10\n";
            string leave = "key S\nwait 2\nkey S\nwait 2\nkey S\nwait 2\nkey E\nwait 60\n";
            var (_, output) = GameRun.Play(NewGame + WalkToVanessa() + Talk + accept + Walk("D", 30) + RideElevator + Walk("A", 25) + "wait 10\n" + Talk + leave, 10);
            Assert.Contains("黑市商人(Clone)创建", output);
            Assert.Contains("任务命中：凡妮莎的委托/寻找黑市商人", output);
            Assert.Contains("自语命中：伤药备好了，心里踏实多了。", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        // B3：选“听听看”完成支线任务（奖励金币），HUD 显示新任务，U 键日志里列出“凡妮莎的委托”
        [Fact]
        public void AcceptingRequestAddsMissionToLog()
        {
            string choose = "key S\nwait 2\nkey E\nwait 90\nkey E\nwait 60\nkey E\nwait 60\nclick return\nwait 10\n";
            var (_, output) = GameRun.Play(NewGame + WalkToVanessa() + Talk + choose + "key U\nwait 20\nscreen\n", 60);
            Assert.Contains("任务命中：凡妮莎的委托/接受委托", output);
            Assert.Contains("taskText \"去港口找黑市商人\"", output);
            Assert.Contains("ItemLabel \"获取道具: 金币 x 100\"", output);
            Assert.Contains("content \"凡妮莎的委托\"", output);
            Assert.Contains("client \"委托人凡妮莎\"", output);
            Assert.DoesNotContain("[Exception]", output);
        }

        // B6：对话过的角色解锁图鉴
        [Fact]
        public void TalkedNpcAppearsInIllustration()
        {
            var (_, output) = GameRun.Play(NewGame + WalkToVanessa() + Talk + "ui UIIllustration\nwait 20\nscreen\n", 60);
            Assert.Contains("OpenUI:UIIllustration", output);
            Assert.Contains("content \"凡妮莎\"", output);
            Assert.Contains("nameLabel \"[b]凡妮莎[/b]\"", output);
        }
    }
}
