// 宿主：逐行读取标准输入（wait N / key K / click TEXT / drag 路径 值 / type 文字... / mouse X Y / screen / quit，
// 其它行交给调试控制台）并驱动帧循环
using System;
using System.Globalization;
using UnityEngine;
using Stars;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = 600;
        int bootFrames = 120;
        // Flags come in "--frames N" / "--boot N" pairs. A flag given as the last argument has no
        // value and is ignored. A non-numeric value throws from int.Parse.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--frames")
                frames = int.Parse(args[i + 1]);
            else if (args[i] == "--boot")
                bootFrames = int.Parse(args[i + 1]);
        }

        Boot.Start();
        // Runs the boot frames before any input is read, so the first command sees a started game.
        Host.Run(bootFrames);

        string line;
        // The loop ends on "quit", at the end of input, or once the game itself asks to quit.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "quit")
                return 0;
            // An empty line advances exactly one frame.
            if (line.Length == 0)
                Host.Run(1);
            else if (line.StartsWith("wait "))
                Host.Run(int.Parse(line.Substring(5).Trim()));
            else if (line.StartsWith("key "))
                Host.PressKey(Enum.Parse<KeyCode>(line.Substring(4).Trim(), true));
            else if (line.StartsWith("click "))
                Host.Click(line.Substring(6).Trim());
            else if (line.StartsWith("drag "))
            {
                // The value is split off at the last space, so the path may contain spaces: "drag
                // A B 0.5" drags "A B" by 0.5.
                int space = line.LastIndexOf(' ');
                // The invariant culture makes "0.5" parse the same under any system locale.
                Host.Drag(line.Substring(5, space - 5).Trim(), float.Parse(line.Substring(space + 1), CultureInfo.InvariantCulture));
            }
            else if (line.StartsWith("type "))
                Host.Type(line.Substring(5).Split(' ', StringSplitOptions.RemoveEmptyEntries));
            else if (line.StartsWith("mouse "))
            {
                string[] xy = line.Substring(6).Split(' ', StringSplitOptions.RemoveEmptyEntries);
                Host.MoveMouse(new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)));
            }
            else if (line == "screen")
                Console.Write(Boot.Screen());
            else
                STLogger.Execute(line);
        }

        // When input runs out without a quit, RunUntilQuit receives the --frames count (default
        // 600).
        if (!Host.QuitRequested)
            Host.RunUntilQuit(frames);
        return 0;
    }
}
