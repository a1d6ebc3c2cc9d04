using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace LORVETRO.Tests
{
    // 通过启动程序（run/）运行游戏：标准输入给宿主的输入，返回退出码和输出；每次用新的存档目录
    public static class GameRun
    {
        // 项目的 data/ 文件夹（由本文件的位置得到，测试的输出目录可能不在项目里）
        public static readonly string DataDir = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(SourceFile()), "..", "..", "data"));

        static string SourceFile([CallerFilePath] string path = null)
        {
            return path;
        }

        // 新游戏按剧情第一次进副本关卡1_3：向左走到凡妮莎身边，接受委托（选“听听看”，读完对白，关掉教程），再交互看完序章结束演出进入第一章；
        // 向右走到铁门，E 键进关卡1_3：托莉加入，关掉托莉风格和时停两个引导，停在时停 QTE 上（游戏暂停，等时停键 F）
        public static readonly string ToriJoins = "click btnNew\nwait 400\n" + string.Concat(Enumerable.Repeat("key A\nwait 1\n", 30))
            + "wait 10\nkey E\nwait 200\nkey S\nwait 2\nkey E\nwait 90\nkey E\nwait 60\nkey E\nwait 60\nclick return\nwait 10\nkey E\nwait 400\n"
            + string.Concat(Enumerable.Repeat("key D\nwait 1\n", 70)) + "wait 10\nkey E\nwait 300\nclick return\nwait 5\nclick return\nwait 5\n";

        public static string NewSaveDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "lorvetro-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static (int code, string output) Play(string input, int frames = 60, string saveDir = null)
        {
            string runDll = Path.Combine(AppContext.BaseDirectory, "Run.dll");
            ProcessStartInfo info = new ProcessStartInfo("dotnet", $"\"{runDll}\" --frames {frames}")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            info.Environment["LORVETRO_PERSISTENT"] = saveDir ?? NewSaveDir();
            info.Environment["LORVETRO_DATA"] = DataDir;
            using (Process p = Process.Start(info))
            {
                var err = p.StandardError.ReadToEndAsync();
                var outTask = p.StandardOutput.ReadToEndAsync();
                p.StandardInput.Write(input);
                p.StandardInput.Close();
                if (!p.WaitForExit(120000))
                {
                    p.Kill();
                    throw new TimeoutException(outTask.Result);
                }
                return (p.ExitCode, outTask.Result + err.Result);
            }
        }
    }
}
