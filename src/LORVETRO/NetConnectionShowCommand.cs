/*
 * A PureMVC command whose Execute ignores the notification and does nothing.
 */
using PureMVC.Interfaces;
using PureMVC.Patterns.Command;
using Stars;

namespace LORVETRO
{
    public class NetConnectionShowCommand : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
        }
    }
}
