// Stand-in for PureMVC C# Standard 2.x: PureMVC.Patterns.Observer (Notification, Notifier, Observer).
using System;
using PureMVC.Interfaces;

namespace PureMVC.Patterns.Observer
{
    public class Notification : INotification
    {
        public Notification(string name, object body = null, string type = null)
        {
            Name = name;
            Body = body;
            Type = type;
        }

        public string Name { get; }
        public object Body { get; set; }
        public string Type { get; set; }

        public override string ToString()
        {
            return "Notification Name: " + Name + "\nBody:" + (Body == null ? "null" : Body.ToString()) + "\nType:" + (Type ?? "null");
        }
    }

    public class Notifier : INotifier
    {
        public virtual void SendNotification(string notificationName, object body = null, string type = null)
        {
            Facade.SendNotification(notificationName, body, type);
        }

        protected IFacade Facade
        {
            get { return global::PureMVC.Patterns.Facade.Facade.GetInstance(() => new global::PureMVC.Patterns.Facade.Facade()); }
        }
    }

    public class Observer : IObserver
    {
        public Observer(Action<INotification> notifyMethod, object notifyContext)
        {
            NotifyMethod = notifyMethod;
            NotifyContext = notifyContext;
        }

        public Action<INotification> NotifyMethod { get; }
        public object NotifyContext { get; }

        public virtual void NotifyObserver(INotification notification)
        {
            NotifyMethod(notification);
        }

        public virtual bool CompareNotifyContext(object obj)
        {
            return ReferenceEquals(NotifyContext, obj);
        }
    }
}
