// Stand-in for PureMVC C# Standard 2.x: the interfaces (PureMVC.Interfaces).
using System;

namespace PureMVC.Interfaces
{
    public interface INotification
    {
        string Name { get; }
        object Body { get; set; }
        string Type { get; set; }
    }

    public interface INotifier
    {
        void SendNotification(string notificationName, object body = null, string type = null);
    }

    public interface ICommand : INotifier
    {
        void Execute(INotification notification);
    }

    public interface IMediator : INotifier
    {
        string MediatorName { get; }
        object ViewComponent { get; set; }
        string[] ListNotificationInterests();
        void HandleNotification(INotification notification);
        void OnRegister();
        void OnRemove();
    }

    public interface IProxy : INotifier
    {
        string ProxyName { get; }
        object Data { get; set; }
        void OnRegister();
        void OnRemove();
    }

    public interface IObserver
    {
        void NotifyObserver(INotification notification);
        bool CompareNotifyContext(object obj);
    }

    /// <summary>
    /// The library's IController also declares HasCommand.
    /// </summary>
    public interface IController
    {
        void RegisterCommand(string notificationName, Func<ICommand> commandFunc);
        void ExecuteCommand(INotification notification);
        void RemoveCommand(string notificationName);
    }

    /// <summary>
    /// The library's IModel also declares RemoveProxy and HasProxy.
    /// </summary>
    public interface IModel
    {
        void RegisterProxy(IProxy proxy);
        IProxy RetrieveProxy(string proxyName);
    }

    /// <summary>
    /// The library's IView also declares RetrieveMediator and HasMediator.
    /// </summary>
    public interface IView
    {
        void RegisterObserver(string notificationName, IObserver observer);
        void RemoveObserver(string notificationName, object notifyContext);
        void NotifyObservers(INotification notification);
        void RegisterMediator(IMediator mediator);
        IMediator RemoveMediator(string mediatorName);
    }

    /// <summary>
    /// The library's IFacade adds HasCommand, RemoveProxy, HasProxy, RetrieveMediator and
    /// HasMediator.
    /// </summary>
    public interface IFacade : INotifier
    {
        void RegisterCommand(string notificationName, Func<ICommand> commandFunc);
        void RemoveCommand(string notificationName);
        void RegisterProxy(IProxy proxy);
        IProxy RetrieveProxy(string proxyName);
        void RegisterMediator(IMediator mediator);
        IMediator RemoveMediator(string mediatorName);
        void NotifyObservers(INotification notification);
    }
}
