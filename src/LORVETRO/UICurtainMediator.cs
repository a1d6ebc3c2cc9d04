/*
 * Mediator for UICurtain in PureMVC. It exposes the view cast to UICurtain and lists no
 * notification interests, so HandleNotification never matches a case. UICurtain.Init builds it
 * with the same name string as NAME.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns.Mediator;
 
namespace LORVETRO
{
 
    /// <summary>
    /// Mediator
    /// 负责模块内的交互逻辑
    /// UI框架命名规范
    /// 业务模块对应的Mediator命名 = 业务模块脚本名 + Mediator
    /// 压栈的UI脚本命名 = 业务模块脚本名(+其它)
    /// 该命名格式下, 可自动绑定UIMediator
    /// </summary>
    public class UICurtainMediator : Mediator
    {
        public new const string NAME = "UICurtainMediator";
 
        public UICurtain _Ui
        {
            get { return (UICurtain)this.ViewComponent; }
        }
 
        public UICurtainMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
        {
        }
 
        public override string[] ListNotificationInterests()
        {
            List<string> l_list = new List<string>();
            return l_list.ToArray();
        }
 
        public override void HandleNotification(INotification notification)
        {
            switch (notification.Name)
            {
                default:
                    break;
            }
        }
    }
}
