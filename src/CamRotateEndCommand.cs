/*
 * Clears the camera control system's dragging flag when a rotate gesture ends, pairing with
 * CamRotateBeginCommand.
 */
using PureMVC.Patterns.Command;
using PureMVC.Interfaces;
using LORVETRO;
using UnityEngine;
using Stars;


public class CamRotateEndCommand : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        SingletonNewFirst<CamCtrlSystem>.Get().IsDragging = false;
    }
}
