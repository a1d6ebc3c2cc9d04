/*
 * Runs the game for the end-to-end tests and prepares their save data. Play starts the built
 * launcher as a child dotnet process. It feeds the launcher a script of input lines (key, click,
 * wait, screen, home, mouse) built from the constants and helpers here, and returns the exit code
 * with all output. SaveDir and ReadSave instead use the game's classes in this process, after
 * InProcess sets the same environment variables the child gets. Directories a caller creates are
 * the caller's to delete, which GameTest does after each test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

namespace LORVETRO.Tests
{
    // 通过启动程序（run/）运行游戏：标准输入给宿主的输入，返回退出码和输出；默认每次用新的存档目录，运行后删除
    public static class GameRun
    {
        // 项目的 data/ 文件夹（由本文件的位置得到，测试的输出目录可能不在项目里）
        public static readonly string DataDir = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(SourceFile()), "..", "..", "data"));

        /// <summary>
        /// The caller passes nothing, so the compiler fills path with this source file's path at
        /// build time. DataDir climbs from that file's folder two levels to the data folder.
        /// </summary>
        static string SourceFile([CallerFilePath] string path = null)
        {
            return path;
        }

        /// <summary>
        /// Set by the first InProcess call, so the environment variables and the exit cleanup are
        /// set up only once per process.
        /// </summary>
        static bool s_InProcess;

        // 本进程里用游戏的类（手做存档、FrameworkTests）之前：像启动程序那样，由环境变量给出 data/ 和存档目录（第一次用到时读；进程结束时删除）
        public static void InProcess()
        {
            if (!s_InProcess)
            {
                s_InProcess = true;
                // TempDir only builds a path and does not create the directory. It is removed when
                // the test process exits, not after any single test.
                string dir = TempDir();
                Environment.SetEnvironmentVariable("LORVETRO_DATA", DataDir);
                Environment.SetEnvironmentVariable("LORVETRO_PERSISTENT", dir);
                AppDomain.CurrentDomain.ProcessExit += (s, e) => Delete(dir);
            }
        }

        /// <summary>
        /// Clicks new game on the title and gives the game 400 frames before the next input.
        /// </summary>
        public const string NewGame = "click btnNew\nwait 400\n";
        // 读 1 号手动存档：标题“继续游戏”→ 读档界面确认 → 进入地图
        public const string Load = "click btnContinue\nwait 10\nkey Return\nwait 3\nclick btnConfirm\nwait 400\n";
        // 调试面板（右Shift）的 UI 入口
        public const string DebugUI = "key RightShift\nwait 2\nclick 展示UI功能入口\nwait 2\n";
        // 调试面板（右Shift）的传送门列表
        public const string Doors = "key RightShift\nwait 2\nclick 展示可跳转门口\nwait 2\n";
        // 回到标题，退出游戏并确认（写入系统存档）
        public const string HomeAndExit = "home\nwait 120\nclick btnExit\nwait 3\nclick btnConfirm\nwait 5\n";
        // 与凡妮莎交互，选“听听看”接受委托，读完对白，关掉教程
        public const string Accept = "key E\nwait 200\nkey S\nwait 2\nkey E\nwait 90\nkey E\nwait 60\nkey E\nwait 60\nclick return\nwait 10\n";

        public static string Repeat(string line, int count)
        {
            // Joins count copies with no separator, e.g. Repeat("wait 1\n", 3) gives three wait
            // lines.
            return string.Concat(Enumerable.Repeat(line, count));
        }

        // 每帧按一次（连续的帧里一直按住）
        public static string Walk(string key, int frames)
        {
            // Walk("A", 30) gives 30 key A lines, each followed by a one-frame wait.
            return Repeat("key " + key + "\nwait 1\n", frames);
        }

        // 向左走到凡妮莎身边（她站在希德左边 2.5 处）
        public static readonly string WalkToVanessa = Walk("A", 30) + "wait 10\n";
        // 从初始房间向上走到升降机，交互打开电梯界面，确认第一个选项（前往生活区）
        public static readonly string RideElevator = Walk("W", 45) + "wait 10\nkey E\nwait 30\nkey Return\nwait 300\n";
        // 从初始房间走到铁门（D 键向右 40 帧），E 键进副本关卡1_3，关掉时停引导
        public static readonly string ToDungeon = Walk("D", 40) + "wait 10\nkey E\nwait 260\nclick return\n";

        // 新游戏按剧情第一次进副本关卡1_3：接受凡妮莎的委托，再交互看完序章结束演出进入第一章；
        // 向右走到铁门，E 键进关卡1_3：托莉加入，关掉托莉风格和时停两个引导，停在时停 QTE 上（游戏暂停，等时停键 F）
        public static readonly string ToriJoins = NewGame + WalkToVanessa + Accept + "key E\nwait 400\n"
            + Walk("D", 70) + "wait 10\nkey E\nwait 300\nclick return\nwait 5\nclick return\nwait 5\n";

        static string TempDir()
        {
            // A GUID in N format, 32 hex digits without hyphens, makes each path unique. Nothing
            // is created here.
            return Path.Combine(Path.GetTempPath(), "lorvetro-test-" + Guid.NewGuid().ToString("N"));
        }

        public static string NewSaveDir()
        {
            string dir = TempDir();
            Directory.CreateDirectory(dir);
            return dir;
        }

        // 存档目录里放一个 1 号手动存档：希德在 map，第 1 天白天，100 金币；change 再改它
        public static string SaveDir(EGameMap map = EGameMap.初始房间, Action<SaveData> change = null)
        {
            // The directory and its SaveDir folder are created first. InProcess and FTConfig.Init
            // run before any save class is built.
            string dir = NewSaveDir();
            Directory.CreateDirectory(Path.Combine(dir, "SaveDir"));
            InProcess();
            FTConfig.Init();
            SaveData save = new SaveData();
            save.OpenCharacter(1);
            save.currentDay = 1;
            save.currentTimePeriod = ETimePeriod.白天;
            save.playerData.goldCoin = 100;
            save.originMapData = new TempMapData(map);
            save.originMapData.roleList.Add(new TempRoleData { characterId = 1, pos = new SVector3(0, 0, 0) });
            save.saveInfo = new SaveFileInfo(1, ESavetype.手动存档, map);
            // change runs after every default is set and before the save is wrapped, so it can
            // override any of them.
            change?.Invoke(save);
            ManualSave manual = new ManualSave();
            manual.SetSave(save);
            // Written with BinaryFormatter as Manual.gsave. ReadSave reads files back the same
            // way.
            using (FileStream fs = File.Create(Path.Combine(dir, "SaveDir", "Manual.gsave")))
            {
                new BinaryFormatter().Serialize(fs, manual);
            }
            return dir;
        }

        // 读存档目录里的存档文件（System、Manual）
        public static T ReadSave<T>(string dir, string name)
        {
            using (FileStream fs = File.OpenRead(Path.Combine(dir, "SaveDir", name + ".gsave")))
            {
                // The cast throws InvalidCastException when the file holds a type other than T.
                return (T)new BinaryFormatter().Deserialize(fs);
            }
        }

        public static int Count(string text, string part)
        {
            // Splitting yields one more piece than there are non-overlapping matches, e.g. "a,b,c"
            // split on "," gives 3 pieces, so 2. Text without the part gives 0.
            return text.Split(part).Length - 1;
        }

        // 从这一行（工作开始时游戏打印的日志）起没有游戏脚本的异常
        public static void NoExceptionAfter(string output, string mark)
        {
            int start = output.IndexOf(mark);
            // The mark is the assertion message, so a missing mark names itself in the failure.
            Assert.True(start >= 0, mark);
            Assert.DoesNotContain("[Exception]", output.Substring(start));
        }

        public static (int code, string output) Play(string input, int frames = 60, string saveDir = null)
        {
            // Without saveDir the run gets a fresh path, which finally deletes. A passed directory
            // is kept for the caller to read.
            string dir = saveDir ?? TempDir();
            string runDll = Path.Combine(AppContext.BaseDirectory, "Run.dll");
            // Run.dll is taken from the test output folder and started through dotnet with the
            // frame count.
            ProcessStartInfo info = new ProcessStartInfo("dotnet", $"\"{runDll}\" --frames {frames}")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            info.Environment["LORVETRO_PERSISTENT"] = dir;
            info.Environment["LORVETRO_DATA"] = DataDir;
            try
            {
                using (Process p = Process.Start(info))
                {
                    // Both output streams are read asynchronously before input is written, so the
                    // child cannot stall on a full output pipe while this side is still writing.
                    // Closing input ends the script.
                    var err = p.StandardError.ReadToEndAsync();
                    var outTask = p.StandardOutput.ReadToEndAsync();
                    p.StandardInput.Write(input);
                    p.StandardInput.Close();
                    // After 120000 ms, two minutes, the child is killed and the stdout read so far
                    // becomes the exception message.
                    if (!p.WaitForExit(120000))
                    {
                        p.Kill();
                        throw new TimeoutException(outTask.Result);
                    }
                    // Standard error comes after all of standard output, not interleaved with it.
                    return (p.ExitCode, outTask.Result + err.Result);
                }
            }
            finally
            {
                if (saveDir == null)
                {
                    Delete(dir);
                }
            }
        }

        public static void Delete(string dir)
        {
            // A missing directory is ignored. An existing one is deleted with all its contents.
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
        }
    }

    // 用自己的存档目录的测试：每个测试之后删除它自己建的存档目录（测试不并行，一次一个：FrameworkTests.cs 关掉了并行）
    public abstract class GameTest : IDisposable
    {
        /// <summary>
        /// xUnit creates one instance of the test class per test, so this list holds only that
        /// test's directories.
        /// </summary>
        readonly List<string> m_Dirs = new List<string>();

        protected string NewSaveDir()
        {
            return Keep(GameRun.NewSaveDir());
        }

        protected string SaveDir(EGameMap map = EGameMap.初始房间, Action<SaveData> change = null)
        {
            return Keep(GameRun.SaveDir(map, change));
        }

        /// <summary>
        /// Records the directory for Dispose and returns it unchanged, so creating and tracking
        /// take one call.
        /// </summary>
        string Keep(string dir)
        {
            m_Dirs.Add(dir);
            return dir;
        }

        public void Dispose()
        {
            m_Dirs.ForEach(GameRun.Delete);
        }
    }
}
