// Stand-in for PureMVC C# Standard 2.x: PureMVC.Core.Controller (commands built by their factory for each notification).
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns.Observer;

namespace PureMVC.Core
{
    public class Controller : IController
    {
        protected static IController instance;
        protected IView view;
        protected readonly Dictionary<string, Func<ICommand>> commandMap = new Dictionary<string, Func<ICommand>>();

        /// <summary>
        /// Unlike PureMVC, constructing a Controller neither stores it as instance nor throws when
        /// one already exists; only GetInstance sets instance.
        /// </summary>
        public Controller()
        {
            view = View.GetInstance(() => new View());
        }

        public static IController GetInstance(Func<IController> controllerFunc)
        {
            if (instance == null)
            {
                instance = controllerFunc();
            }
            return instance;
        }

        public virtual void ExecuteCommand(INotification notification)
        {
            if (commandMap.TryGetValue(notification.Name, out Func<ICommand> commandFunc))
            {
                ICommand command = commandFunc();
                command.Execute(notification);
            }
        }

        public virtual void RegisterCommand(string notificationName, Func<ICommand> commandFunc)
        {
            if (!commandMap.ContainsKey(notificationName))
            {
                view.RegisterObserver(notificationName, new Observer(ExecuteCommand, this));
            }
            commandMap[notificationName] = commandFunc;
        }

        public virtual void RemoveCommand(string notificationName)
        {
            if (commandMap.Remove(notificationName))
            {
                view.RemoveObserver(notificationName, this);
            }
        }

    }
}
