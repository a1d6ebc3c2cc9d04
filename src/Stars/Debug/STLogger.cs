/*
 * Provides the debug console's core: a command table and a button table, both keyed by name, feed
 * Execute, which turns one input line into a printed and returned answer. Registering an existing
 * name replaces the old entry. Enable gates only Log and LogError; Execute prints its answer
 * regardless of it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Stars
{
    // 游戏的调试控制台：输出日志；注册命令与按钮；Execute 执行输入的一行命令
    public static class STLogger
    {
        private class Command
        {
            public Func<string[], object> handler;
            public string help;
        }

        public static bool Enable = true;

        private static readonly Dictionary<string, Command> commands_ = new Dictionary<string, Command>();
        // 按钮名 -> 点击时执行的命令行
        private static readonly Dictionary<string, string> buttons_ = new Dictionary<string, string>();

        public static void Log(string msg)
        {
            if (Enable)
            {
                Debug.Log(msg);
            }
        }

        public static void LogError(string msg)
        {
            if (Enable)
            {
                Debug.LogError(msg);
            }
        }

        public static void RegisterCommand(string name, Func<string[], object> handler, string help)
        {
            commands_[name] = new Command { handler = handler, help = help };
        }

        public static void RegisterButton(string name, string commandLine)
        {
            buttons_[name] = commandLine;
        }

        public static void UnRegisterButton(string name)
        {
            buttons_.Remove(name);
        }

        // 执行一行输入：第一个词为命令名（或按钮名），参数数组含命令名本身；打印并返回命令的结果
        public static string Execute(string line)
        {
            // A null separator splits on any whitespace, and empty entries are dropped, so "give
            // 5" becomes ["give", "5"] with the name staying at args[0].
            string[] args = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (args.Length == 0)
            {
                return null;
            }

            string answer;
            Command command;
            string buttonLine;
            if (commands_.TryGetValue(args[0], out command))
            {
                try
                {
                    // Handler exceptions are caught and turned into the answer text, so a failing
                    // command does not break the console.
                    object result = command.handler(args);
                    answer = result == null ? null : result.ToString();
                }
                catch (Exception e)
                {
                    answer = "命令执行出错：" + e.Message;
                }
            }
            else if (buttons_.TryGetValue(line.Trim(), out buttonLine))
            {
                // Buttons match the whole trimmed line, not just the first word, and are tried
                // only after commands, so a command with the same name shadows a button. The
                // stored line is run through Execute, which prints its own answer.
                return Execute(buttonLine);
            }
            else
            {
                StringBuilder sb = new StringBuilder("未知命令：" + args[0] + "。可用命令：");
                foreach (KeyValuePair<string, Command> item in commands_)
                {
                    // Unknown input is answered with every registered command and its help text.
                    sb.Append("\n  ").Append(item.Key).Append("  ").Append(item.Value.help);
                }
                answer = sb.ToString();
            }

            if (answer != null)
            {
                Debug.Log(answer);
            }
            return answer;
        }
    }
}
