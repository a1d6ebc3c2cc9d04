/*
 * Connects the upgrade screen to the PureMVC mediator system; it subscribes to no notifications,
 * its handler does nothing, and _Ui casts the view component back to the screen.
 */
using System.Collections.Generic;
using PureMVC.Patterns.Mediator;

namespace LORVETRO
{
	public class UIEquipStrengthenMediator : Mediator
	{
		public new const string NAME = "UIEquipStrengthenMediator";
		public UIEquipStrengthen _Ui { get { return (UIEquipStrengthen)ViewComponent; } }
		public UIEquipStrengthenMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent) { }

		public override string[] ListNotificationInterests()
		{
			return new List<string>().ToArray();
		}

		public override void HandleNotification(PureMVC.Interfaces.INotification notification)
		{
			switch (notification.Name)
			{
				default:
					break;
			}
		}
	}
}
