/*
 * Connects UISecondMap to PureMVC under NAME; it subscribes to no notifications, and its handler
 * only reads the name.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns.Mediator;
namespace LORVETRO {
	public class UISecondMapMediator: Mediator {
	    public const string NAME = "UISecondMapMediator";
        //得到自己的UI
		public UISecondMap _Ui { get { return (UISecondMap)ViewComponent; } }
		public UISecondMapMediator(string mediatorName, object viewComponent= null):base(mediatorName,viewComponent){}
        //填写监听的通知
        public override string[] ListNotificationInterests() { 
		    List<string> lt = new List<string>(); 
			return lt.ToArray();
		}
		//处理获取的通知
		public override void HandleNotification(INotification notification) {
			var sName = notification.Name;
		}
    }
}
