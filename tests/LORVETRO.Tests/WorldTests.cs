/*
 * These tests cover elevator travel, the day cycle and map bounds. Some check the Play log. Others
 * read a manual save written through the debug panel (SavedMap) and check the saved hero and
 * camera positions.
 */
using Xunit;
using static LORVETRO.Tests.GameRun;

namespace LORVETRO.Tests
{
    public class WorldTests : GameTest
    {
        // 初始房间的升降机打开电梯界面，选择楼层后播放离开演出，到达生活区
        [Fact]
        public void ElevatorTakesHeroToLivingArea()
        {
            // Walking up 45 reaches the elevator. E opens it, and Return picks the listed floor
            // option.
            var (_, output) = Play(NewGame + Walk("W", 45) + "wait 10\nkey E\nwait 30\nscreen\nkey Return\nwait 300\nscreen\n", 10);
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

        // 时间在地图里流动（600 秒为半天），换到主城地图时切换成白天，显示天气界面，凡妮莎在白天的站位（生活区）
        [Fact]
        public void HalfDayLaterItIsDayAndVanessaIsInLivingArea()
        {
            // The 36100-frame wait before riding the elevator lets more than half a day pass in
            // the initial room.
            var (_, output) = Play(NewGame + "wait 36100\n" + RideElevator + "screen\n", 10);
            int arrive = output.IndexOf("创建地图：生活区");
            Assert.True(arrive > 0);
            string after = output.Substring(arrive);
            Assert.Contains("OpenUI:UIWeather", after);
            Assert.Contains("凡妮莎(Clone)创建", after);
            Assert.Contains("timePriod \"白天\"", after);
            Assert.DoesNotContain("[Exception]", output);
        }

        // 玩过 input 后从调试面板手动存档，读出存档里的地图数据
        TempMapData SavedMap(string input)
        {
            string dir = NewSaveDir();
            // After the caller's input, the debug panel opens the save UI. Return picks a slot and
            // the dialog is confirmed.
            Play(input + DebugUI + "click 打开存档UI\nwait 10\nkey Return\nwait 3\nclick btnConfirm\nwait 30\n", 10, dir);
            ManualSave save = ReadSave<ManualSave>(dir, "Manual");
            // The newest manual save slot holds the origin map data the tests read.
            return save.saveDic[save.newestSaveId].originMapData;
        }

        // 地图范围与相机：生活区里希德向左走到左墙（x=-9.65），手动存档记下的主相机向左跟，停在地图里：
        // 不越过相机的左限（地图左边界加半个视野宽，约 -1.36）
        [Fact]
        public void CameraStopsInsideMapAtItsEdge()
        {
            TempMapData map = SavedMap(NewGame + RideElevator + Walk("A", 200) + "wait 60\n");
            Assert.Equal(EGameMap.生活区, map.mapId);
            // The role with characterId 1 is the hero, and it must have reached below x = -9.5
            // near the left wall.
            Assert.True(map.roleList.Find(r => r.characterId == 1).pos.x < -9.5f);
            // The range from -1.37 to -1.2 includes the expected left limit of about -1.36, so the
            // camera stopped there and not further left.
            Assert.InRange(map.cameraPos.x, -1.37f, -1.2f);
        }

        // 墙：初始房间（右边界 x=5）里希德向右走 150 帧（不停会走到 x=7.5），停在右墙前
        [Fact]
        public void HeroStopsAtWall()
        {
            // Walking right for 150 frames would reach x = 7.5 without the wall, so a saved x
            // between 4 and 5 shows the wall at x = 5 stopped the hero.
            float heroX = SavedMap(NewGame + Walk("D", 150)).roleList.Find(r => r.characterId == 1).pos.x;
            Assert.InRange(heroX, 4f, 5f);
        }
    }
}
