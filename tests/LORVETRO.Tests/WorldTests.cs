using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Xunit;

namespace LORVETRO.Tests
{
    public class WorldTests
    {
        const string NewGame = "click btnNew\nwait 400\n";
        // 初始房间：希德向上走到升降机，交互打开电梯界面，确认第一个选项（前往生活区）
        static readonly string RideElevator = Walk("W", 45) + "wait 10\nkey E\nwait 30\nscreen\nkey Return\nwait 300\n";

        static string Walk(string key, int frames)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < frames; i++)
            {
                sb.Append("key ").Append(key).Append("\nwait 1\n");
            }
            return sb.ToString();
        }

        // C2：升降机打开电梯界面，选择楼层后播放离开演出，到达生活区
        [Fact]
        public void ElevatorTakesHeroToLivingArea()
        {
            var (_, output) = GameRun.Play(NewGame + RideElevator + "screen\n", 10);
            Assert.Contains("OpenUI:UIOptionElevator", output);
            Assert.Contains("text \"前往生活区\"", output);
            int leave = output.IndexOf("读取演出文件：Movies/出入口/电梯离开初始房间动画.gmov");
            Assert.True(leave > 0);
            string after = output.Substring(leave);
            Assert.Contains("创建地图：生活区", after);
            Assert.Contains("读取演出文件：Movies/出入口/电梯进入生活区上到下.gmov", after);
            Assert.Contains("mapName \"生活区\"", after);
            Assert.DoesNotContain("[Exception]", output);
        }

        // B7：时间在地图里流动（600 秒为半天），换到主城地图时切换成白天，显示天气界面，凡妮莎在白天的站位（生活区）
        [Fact]
        public void HalfDayLaterItIsDayAndVanessaIsInLivingArea()
        {
            var (_, output) = GameRun.Play(NewGame + "wait 36100\n" + RideElevator + "screen\n", 10);
            int arrive = output.IndexOf("创建地图：生活区");
            Assert.True(arrive > 0);
            string after = output.Substring(arrive);
            Assert.Contains("OpenUI:UIWeather", after);
            Assert.Contains("凡妮莎(Clone)创建", after);
            Assert.Contains("timePriod \"白天\"", after);
            Assert.DoesNotContain("[Exception]", output);
        }

        // 读档后，演出创建的凡妮莎（已开放的 NPC）随地图一起恢复
        [Fact]
        public void VanessaIsBackAfterLoad()
        {
            string dir = GameRun.NewSaveDir();
            GameRun.Play(NewGame + "key RightShift\nwait 2\nclick 展示UI功能入口\nwait 2\nclick 打开存档UI\nwait 10\nkey Return\nwait 3\nclick btnConfirm\nwait 30\n", 10, dir);
            var (_, output) = GameRun.Play("click btnContinue\nwait 10\nkey Return\nwait 3\nclick btnConfirm\nwait 400\nscreen\n", 10, dir);
            int load = output.IndexOf("CloseUI:UISave");
            Assert.True(load > 0);
            string after = output.Substring(load);
            Assert.Contains("创建地图：初始房间", after);
            Assert.Contains("凡妮莎(Clone)创建", after);
            Assert.Contains("\n  凡妮莎(Clone)", after);
            Assert.DoesNotContain("[Exception]", output);
        }

        // 玩过 input 后从调试面板手动存档，读出存档里的地图数据
        static TempMapData SavedMap(string input)
        {
            string dir = GameRun.NewSaveDir();
            GameRun.Play(input + "key RightShift\nwait 2\nclick 展示UI功能入口\nwait 2\nclick 打开存档UI\nwait 10\nkey Return\nwait 3\nclick btnConfirm\nwait 30\n", 10, dir);
            using (FileStream fs = File.OpenRead(Path.Combine(dir, "SaveDir", "Manual.gsave")))
            {
                ManualSave save = (ManualSave)new BinaryFormatter().Deserialize(fs);
                return save.saveDic[save.newestSaveId].originMapData;
            }
        }

        // 地图范围与相机：关卡1_3（边界 -16..12）里希德向左走，手动存档记下的主相机 x 跟到他附近（相机起在出生点 x=-3）
        [Fact]
        public void CameraFollowsHeroWithinMapBounds()
        {
            TempMapData map = SavedMap(NewGame + "key RightShift\nwait 2\nclick 展示可跳转门口\nwait 2\nclick 关卡1_3-铁门\nwait 200\nclick 隐藏可跳转门口\nwait 2\nkey RightShift\nwait 2\nclick return\nwait 5\n" + Walk("A", 60));
            float heroX = map.roleList.Find(r => r.characterId == 1).pos.x;
            Assert.Equal(EGameMap.关卡1_3, map.mapId);
            Assert.True(heroX < -5f);
            Assert.True(map.cameraPos.x < -4f && Math.Abs(map.cameraPos.x - heroX) < 1.5f);
        }

        // 墙：初始房间（右边界 x=5）里希德向右走 150 帧（不停会走到 x=7.5），停在右墙前
        [Fact]
        public void HeroStopsAtWall()
        {
            float heroX = SavedMap(NewGame + Walk("D", 150)).roleList.Find(r => r.characterId == 1).pos.x;
            Assert.InRange(heroX, 4f, 5f);
        }
    }
}
