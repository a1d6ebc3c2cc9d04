/*
 * Connects UIBoss to PureMVC notifications. It registers interest in five notification names and
 * routes each to the matching UIBoss method. The body is unboxed as bool for the display toggle
 * and as float for the HP and shield values.
 */
using System.Collections.Generic;
using System.Linq;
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
    public class UIBossMediator : Mediator
    {
        /// <summary>
        /// new hides the base Mediator.NAME; UIBoss passes the same string when it builds this
        /// mediator.
        /// </summary>
        public new const string NAME = "UIBossMediator";
 
        public UIBoss _Ui
        {
            // ViewComponent is the UIBoss given to the constructor; any other type would throw
            // here.
            get { return (UIBoss)this.ViewComponent; }
        }
 
        public UIBossMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
        {
        }
 
        public override string[] ListNotificationInterests()
        {
            List<string> l_list = new List<string>();
            l_list.Add(NotifyConst.UI_GAME_INFO_DISPLAY);
            l_list.Add(NotifyConst.CV_BOSSSHIELD_UPDATE);
            l_list.Add(NotifyConst.CV_BOSSHP_UPDATE);
            l_list.Add(NotifyConst.CV_BOSSHPDELAY_UPDATE);
            l_list.Add(NotifyConst.CV_BOSSSHIELD_RETURN);
            return l_list.ToArray();
        }
 
        /// <summary>
        /// Each body must be boxed as exactly bool or float; a boxed double or int throws
        /// InvalidCastException on unboxing.
        /// </summary>
        public override void HandleNotification(INotification notification)
        {
            switch (notification.Name)
            {
                case NotifyConst.UI_GAME_INFO_DISPLAY:
                    _Ui.DisplayUI((bool)notification.Body);
                    break;
                case NotifyConst.CV_BOSSHP_UPDATE:
                    _Ui.UpdateHP((float)notification.Body);
                    break;
                case NotifyConst.CV_BOSSHPDELAY_UPDATE:
                    _Ui.UpdateHpDelay((float)notification.Body);
                    break;
                case NotifyConst.CV_BOSSSHIELD_UPDATE:
                    _Ui.UpdateShield((float)notification.Body);
                    break;
                case NotifyConst.CV_BOSSSHIELD_RETURN:
                    _Ui.ReturnShield((float)notification.Body);
                    break;
                default:
                    break;
            }
        }
    }
}
