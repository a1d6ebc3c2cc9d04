/*
 * A PureMVC command that ignores its notification and has the game reset its state for a return to
 * login.
 */
using Stars;

namespace LORVETRO
{
    public class BacktoLoginCommand : PureMVC.Patterns.Command.SimpleCommand
    {
        public override void Execute(PureMVC.Interfaces.INotification notification)
        {
            Game.Get().resetWhenBackToLogin();
        }
    }
}
