/*
 * Posts the notification body, which must be a string, to GameLogic as an FSMEvent_C; nothing
 * happens when no GameLogic is registered.
 */
using PureMVC.Patterns.Command;
using PureMVC.Interfaces;
using UnityEngine;
using Stars;
using LORVETRO;

public class SendMsgToGameLogicCommand : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        GameLogic logic = Game.Get().findObject<GameLogic>();
        if (logic != null)
        {
            logic.postEvt(new FSMEvent_C((string)notification.Body));
        }
    }
}
