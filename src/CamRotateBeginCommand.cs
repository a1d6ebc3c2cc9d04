/*
 * Marks the camera control system as dragging when a rotate gesture starts; CamRotateEndCommand
 * clears the flag.
 */
using PureMVC.Patterns.Command;
using PureMVC.Interfaces;
using LORVETRO;
using UnityEngine;
using Stars;

public class CamRotateBeginCommand : SimpleCommand
{
    public override void Execute(INotification notification)
    {
        SingletonNewFirst<CamCtrlSystem>.Get().IsDragging = true;
    }
}
