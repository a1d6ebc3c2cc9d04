/*
 * Shows the notification body, cast to a string, as floating text through the UI service, passing
 * 0 as the second argument.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns.Command;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class ShowFloatTextCommand : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            SingletonMonoBehaviour<UIService>.Instance.ShowFloatText((string)notification.Body, 0);
        }
    }
}
