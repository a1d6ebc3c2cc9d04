/*
 * Registers console commands and task buttons with the STLogger console. It keeps a map of task id
 * to button name so that UnRegisterAllButton can remove every button later.
 */
using Stars;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class ConsoleCommands
    {
        //自定义console指令id和按钮的字典
        private static Dictionary<int, string> buttonDic = new Dictionary<int, string>();

        //初始化命令
        public static void Init()
        {
            RegisterCommands();
        }

        private static void RegisterCommands()
        {
            STLogger.RegisterCommand("home", BackHome, "回到首页，格式：home");
            STLogger.RegisterCommand("ui", OpenUI, "打开UI界面，格式：ui 名称");
            STLogger.RegisterCommand("gm", gmCommand, "输入GM命令，格式为：gm gm命令内容");
        }

        //提供给接口 注册对应task按钮
        public static void RegisterButton(string taskName, int taskId)
        {
            STLogger.RegisterButton(taskName, "task " + taskId);
            // Dictionary.Add throws if the same task id is registered twice, and by then the
            // STLogger button has already been registered.
            buttonDic.Add(taskId, taskName);
        }

        //移除所有自定义console按钮命令
        public static void UnRegisterAllButton()
        {
            foreach (string buttonName in buttonDic.Values)
            {
                STLogger.UnRegisterButton(buttonName);
            }
            // The map is cleared after unregistering, so later RegisterButton calls can reuse the
            // same task ids.
            buttonDic.Clear();
        }

        private static object gmCommand(string[] args)
        {
            if (args.Length > 1)
            {
                string gmCommand = args[1];
                for(int i = 2;i < args.Length; i++)
                {
                    gmCommand = gmCommand + " " + args[i];
                }
            }
            return "设置GM命令参数不对，要输入GM命令";
        }

        private static object OpenUI(string[] args)
        {
            if (args.Length > 1)
            {
                string uiName = args[1];
                // Enum.Parse is case-sensitive and throws on a name that is not a UIName member.
                // For example, "ui UIMain" opens UIMain.
                UIName ui = (UIName)Enum.Parse(typeof(UIName), uiName);
                SingletonMonoBehaviour<UIService>.Instance.OpenUI(ui);
                return null;
            }
            return "格式错误，ui 名称";
        }

        //测试用函数 回到首页
        private static object BackHome(string[] args)
        {
            // The screen fades first, and the main UI opens with a new MainScene only inside the
            // fade's callback.
            SingletonMonoBehaviour<FlipService>.Instance.FadeScreenColorIn(new Callback(() =>
                {
                     SingletonMonoBehaviour<UIService>.Instance.OpenUI(UIName.UIMain, new MainScene());
                }), true);
            return null;
        }
    }
}
