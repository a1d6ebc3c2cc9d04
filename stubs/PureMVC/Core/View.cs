// Stand-in for PureMVC C# Standard 2.x: PureMVC.Core.View (observers per notification name, and the mediators).
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns.Observer;

namespace PureMVC.Core
{
    /// <summary>
    /// Unlike PureMVC's View, whose constructor throws when an instance already exists, this stub
    /// has no constructor: a second View can be built, and GetInstance keeps returning the first.
    /// </summary>
    public class View : IView
    {
        protected static IView instance;
        /// <summary>
        /// PureMVC uses ConcurrentDictionary; these plain dictionaries don't guard calls from
        /// several threads.
        /// </summary>
        protected readonly Dictionary<string, IMediator> mediatorMap = new Dictionary<string, IMediator>();
        protected readonly Dictionary<string, List<IObserver>> observerMap = new Dictionary<string, List<IObserver>>();

        public static IView GetInstance(Func<IView> viewFunc)
        {
            if (instance == null)
            {
                instance = viewFunc();
            }
            return instance;
        }

        public virtual void RegisterObserver(string notificationName, IObserver observer)
        {
            if (!observerMap.TryGetValue(notificationName, out List<IObserver> observers))
            {
                observers = new List<IObserver>();
                observerMap[notificationName] = observers;
            }
            observers.Add(observer);
        }

        public virtual void NotifyObservers(INotification notification)
        {
            if (observerMap.TryGetValue(notification.Name, out List<IObserver> observers))
            {
                // Copy: an observer may register or remove observers while notified.
                IObserver[] copy = observers.ToArray();
                foreach (IObserver observer in copy)
                {
                    observer.NotifyObserver(notification);
                }
            }
        }

        public virtual void RemoveObserver(string notificationName, object notifyContext)
        {
            if (observerMap.TryGetValue(notificationName, out List<IObserver> observers))
            {
                for (int i = 0; i < observers.Count; i++)
                {
                    if (observers[i].CompareNotifyContext(notifyContext))
                    {
                        observers.RemoveAt(i);
                        break;
                    }
                }
                if (observers.Count == 0)
                {
                    observerMap.Remove(notificationName);
                }
            }
        }

        public virtual void RegisterMediator(IMediator mediator)
        {
            if (mediatorMap.ContainsKey(mediator.MediatorName))
            {
                return;
            }
            mediatorMap[mediator.MediatorName] = mediator;
            string[] interests = mediator.ListNotificationInterests();
            if (interests != null && interests.Length > 0)
            {
                IObserver observer = new Observer(mediator.HandleNotification, mediator);
                foreach (string interest in interests)
                {
                    RegisterObserver(interest, observer);
                }
            }
            mediator.OnRegister();
        }

        public virtual IMediator RemoveMediator(string mediatorName)
        {
            if (!mediatorMap.Remove(mediatorName, out IMediator mediator))
            {
                return null;
            }
            string[] interests = mediator.ListNotificationInterests();
            if (interests != null)
            {
                foreach (string interest in interests)
                {
                    RemoveObserver(interest, mediator);
                }
            }
            mediator.OnRemove();
            return mediator;
        }

    }
}
