/*
 * Mediator that UIHouseDecorate.Init registers with itself as the view component. It subscribes to
 * no notifications and ignores any it receives.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns.Mediator;
using System.Collections.Generic;
using Stars;

namespace LORVETRO
{
    /// <summary>
    /// 家居装饰界面中介者类
    /// 绑定界面 响应PureMVC视图通知 解析数据层数据处理界面逻辑
    /// </summary>
    public class UIHouseDecorateMediator : Mediator
    {
        //主UI中介者名字
        public const string NAME = "UIHouseDecorateMediator";

        //拿到绑定的界面
        public UIHouseDecorate _Ui { get { return (UIHouseDecorate)ViewComponent; } }

        public UIHouseDecorateMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
        {

        }

        /// <summary>
        /// 返回值表示需要监听的视图层通知列表
        /// </summary>
        /// <returns></returns>
        public override string[] ListNotificationInterests()
        {
            // Empty list, so no notification is routed here.
            return new List<string>
            {
               
            }.ToArray();
        }

        /// <summary>
        ///响应事件
        /// </summary>
        /// <param name="notification"></param>
        public override void HandleNotification(INotification notification)
        {
        }
    }
}
