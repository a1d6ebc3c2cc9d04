/*
 * PureMVC mediator tied to a UISave view; it registers no notification interests, so its handler
 * never receives anything.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns.Mediator;
using LORVETRO;

namespace LORVETRO
{
    public class UISaveMediator : Mediator
    {
        public const string NAME = "UISaveMediator";

        /// <summary>
        /// Casts ViewComponent on each access; it throws if the view is not a UISave.
        /// </summary>
        public UISave _Ui { get { return (UISave)ViewComponent; } }

        // Constructor
        public UISaveMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent)
        {

        }

        public override string[] ListNotificationInterests()
        {
            // An empty list means PureMVC routes no notifications to HandleNotification.
            List<string> noticeList = new List<string>();
            return noticeList.ToArray();
        }

        public override void HandleNotification(INotification notification)
        {
        }
    }
}
