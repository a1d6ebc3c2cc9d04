// Stand-in for PureMVC C# Standard 2.x: PureMVC.Patterns.Command.SimpleCommand.
using PureMVC.Interfaces;
using PureMVC.Patterns.Observer;

namespace PureMVC.Patterns.Command
{
    public class SimpleCommand : Notifier, ICommand
    {
        public virtual void Execute(INotification notification)
        {
        }
    }
}
