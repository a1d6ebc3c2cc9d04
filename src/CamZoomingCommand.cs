/*
 * Sends a CAM_ZOOM message to CamCtrlSystem. The notification body must be a boxed float,
 * converted by MathUtil.FloatToFix16 into param1, and param2 is left unset.
 */
using PureMVC.Patterns.Command;
using PureMVC.Interfaces;
using LORVETRO;
using UnityEngine;
using Stars;

public class CamZoomingCommand : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        float length = (float)notification.Body;
        CamCtrlSystem ccs = Game.Get().findObject<CamCtrlSystem>();
        STMsg zoomingMsg = new STMsg();
        zoomingMsg.id = (int)EMsg.CAM_ZOOM;
        zoomingMsg.param1 = MathUtil.FloatToFix16(length);

        ccs.ProcessMessage(zoomingMsg);
    }
}
