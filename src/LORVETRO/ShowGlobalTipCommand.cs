/*
 * Opens a global tip through the UI service with the title, description, confirm and cancel values
 * taken from the GlobalTipParam body.
 */
using Stars;
using PureMVC.Interfaces;
using PureMVC.Patterns.Command;

namespace LORVETRO
{
    public class ShowGlobalTipCommand : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            GlobalTipParam para = notification.Body as GlobalTipParam;

            SingletonMonoBehaviour<UIService>.Instance.ShowGlobalTip(para._title, para._desc, para._confirm,para._cancle, true);
        }
    }
}
