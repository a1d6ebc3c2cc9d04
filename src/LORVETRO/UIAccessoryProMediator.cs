/*
 * Mediator for the accessory engraving window. _Ui casts the view component back to
 * UIAccessoryPro, and the mediator lists no notification interests, so its empty
 * HandleNotification receives nothing.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns.Mediator;
using UnityEngine;

namespace LORVETRO
{
    public class UIAccessoryProMediator : Mediator
    {
        /// <summary>
        /// Hides the base class NAME with this mediator's name.
        /// </summary>
        public new const string NAME = "UIAccessoryProMediator";

        public UIAccessoryPro _Ui
        {
            get { return (UIAccessoryPro) ViewComponent; }
        }

        public UIAccessoryProMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
        {
        }

        public override string[] ListNotificationInterests()
        {
            List<string> noteList = new List<string>
            {
            };
            return noteList.ToArray();
        }

        public override void HandleNotification(INotification notification)
        {
        }
    }
}
