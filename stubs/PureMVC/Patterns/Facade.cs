// Stand-in for PureMVC C# Standard 2.x: PureMVC.Patterns.Facade.Facade (the singleton IFacade over Controller, Model and View).
using System;
using PureMVC.Core;
using PureMVC.Interfaces;
using PureMVC.Patterns.Observer;

namespace PureMVC.Patterns.Facade
{
    public class Facade : IFacade
    {
        // Any IFacade may be the instance (Stars.Game makes itself the facade with GetInstance(() => this)).
        protected static IFacade instance;
        protected IController controller;
        protected IModel model;
        protected IView view;

        /// <summary>
        /// Unlike PureMVC, the constructor neither sets instance nor throws when one exists, and
        /// the three cores are fetched inline rather than through overridable InitializeModel,
        /// InitializeController and InitializeView methods.
        /// </summary>
        public Facade()
        {
            model = Model.GetInstance(() => new Model());
            controller = Controller.GetInstance(() => new Controller());
            view = View.GetInstance(() => new View());
        }

        public static IFacade GetInstance(Func<IFacade> facadeFunc)
        {
            if (instance == null)
            {
                instance = facadeFunc();
            }
            return instance;
        }

        public virtual void RegisterCommand(string notificationName, Func<ICommand> commandFunc)
        {
            controller.RegisterCommand(notificationName, commandFunc);
        }

        public virtual void RemoveCommand(string notificationName)
        {
            controller.RemoveCommand(notificationName);
        }

        public virtual void RegisterProxy(IProxy proxy)
        {
            model.RegisterProxy(proxy);
        }

        public virtual IProxy RetrieveProxy(string proxyName)
        {
            return model.RetrieveProxy(proxyName);
        }

        public virtual void RegisterMediator(IMediator mediator)
        {
            view.RegisterMediator(mediator);
        }

        public virtual IMediator RemoveMediator(string mediatorName)
        {
            return view.RemoveMediator(mediatorName);
        }

        public virtual void SendNotification(string notificationName, object body = null, string type = null)
        {
            NotifyObservers(new Notification(notificationName, body, type));
        }

        public virtual void NotifyObservers(INotification notification)
        {
            view.NotifyObservers(notification);
        }
    }
}
