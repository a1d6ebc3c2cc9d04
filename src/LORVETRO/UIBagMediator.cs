/*
 * Connects UIBag to PureMVC notifications: UIBag creates it with itself as the view component, and
 * it listens only for UI_BAG_REFRESH, which it answers by calling RefreshUI.
 */
using Stars;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class UIBagMediator : PureMVC.Patterns.Mediator.Mediator
    {
        public new const string NAME = "UIBagMediator";
        /// <summary>
        /// Casts the view component on every access, so it must be a UIBag.
        /// </summary>
        new public UIBag _Ui { get { return (UIBag)ViewComponent; } }
        public UIBagMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
        {
        }
        //感兴趣的通知
        public override string[] ListNotificationInterests()
        {
            return new List<string>()
            {
                "UI_BAG_REFRESH"
            }.ToArray();
        }

        public override void HandleNotification(PureMVC.Interfaces.INotification notification)
        {
            if (notification.Name == "UI_BAG_REFRESH")
            {
                _Ui.RefreshUI();
            }
        }
    }
}
