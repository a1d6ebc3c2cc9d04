/*
 * Links PureMVC notifications to the UIMiniMap view by declaring interest in three minimap
 * messages and forwarding each one to the matching view method.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns.Mediator;

namespace LORVETRO
{
    /// <summary>
    /// 迷你地图
    /// </summary>
    public class UIMiniMapMediator : Mediator
    {
        public new const string NAME = "UIMiniMapMediator";

		/// <summary>
		/// Casts the view component on each access; any view that is not a UIMiniMap throws here.
		/// </summary>
		public UIMiniMap _Ui { get { return (UIMiniMap)ViewComponent; } }

        public UIMiniMapMediator(string mediatorName, object viewComponent = null) : base(mediatorName, viewComponent){
        }

        override public string[] ListNotificationInterests() {
			return new List<string>{
				Message.UI_MINIMAP_DISPLAY, Message.UI_MINIMAP_TIMEPERIOD, Message.UI_MINIMAP_UPDATE
            }.ToArray();
        }

        public override void HandleNotification(INotification notification) {
            switch (notification.Name) {
			    case Message.UI_MINIMAP_DISPLAY:
				    // The body must be a boxed bool, or the unboxing throws.
				    _Ui.DisplayMap ((bool)notification.Body);
				    break;
			    case Message.UI_MINIMAP_TIMEPERIOD:
				    _Ui.UpdateTimePeriod ();
				    break;
			    case Message.UI_MINIMAP_UPDATE:
				    _Ui.LoadMiniMap ();
				    break;
            }
        }
    }
}
