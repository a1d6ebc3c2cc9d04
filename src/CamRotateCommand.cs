/*
 * Turns a rotate notification into a CAM_ROTATE message for CamCtrlSystem, converting the drag
 * delta's x and y to fixed point.
 */
using PureMVC.Patterns.Command;
using PureMVC.Interfaces;
using LORVETRO;
using UnityEngine;
using Stars;

public class CamRotateCommand : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        // The body must be a boxed Vector2, or this cast throws InvalidCastException.
        Vector2 delta = (Vector2)notification.Body;

        CamCtrlSystem ccs = Game.Get().findObject<CamCtrlSystem>();
        STMsg rotateMsg = new STMsg();
        rotateMsg.id = (int)EMsg.CAM_ROTATE;
        rotateMsg.param1 = MathUtil.FloatToFix16(delta.x);
        rotateMsg.param2 = MathUtil.FloatToFix16(delta.y);
        ccs.ProcessMessage(rotateMsg);
    }
}
