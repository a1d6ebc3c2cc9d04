/*
 * Runs the game's subsystems in the order they were added and acts as the PureMVC facade by
 * forwarding to the Controller, Model and View singletons. The static instance set in awake is
 * what Game.Get returns to other code. Subsystems receive init and regEvent only if they are added
 * before Start makes its single pass. Shutdown walks the list backwards, so later subsystems are
 * torn down first.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns.Observer;
using UnityEngine;

namespace Stars
{
    // 游戏入口：PureMVC 的 Facade（委托给 Controller/Model/View 单例），并按 Unity 消息驱动加入的子系统
    //   Awake  -> awake()：成为 Facade
    //   Start  -> addObjects()，init()，各子系统 init() 与 regEvent()，再初始化调试控制台命令
    //   Update/FixedUpdate/LateUpdate -> 需要每帧更新的子系统 update/fixUpdate/lateUpdate
    //   OnApplicationPause -> onPause/onResume；OnApplicationQuit/OnDestroy -> removeEvent、shutdown（倒序，只一次）
    public class Game : MonoBehaviour, IFacade
    {
        private class SubSystemEntry
        {
            public IGameSubSystem system;
            /// <summary>
            /// When false, the system gets no update, fixUpdate or lateUpdate calls, but it still
            /// receives init, pause, reset and shutdown calls.
            /// </summary>
            public bool isUpdate;
        }

        private static Game instance;
        private readonly List<SubSystemEntry> objects_ = new List<SubSystemEntry>();
        private bool inited_;
        private bool shutdown_;

        public static Game Get()
        {
            return instance;
        }

        #region Unity 消息
        void Awake()
        {
            awake();
        }

        void Start()
        {
            // addObjects runs before init, so the subsystems exist when the subclass registers its
            // proxies and commands. Each subsystem then gets init, immediately followed by its own
            // regEvent, in add order.
            addObjects();
            init();
            for (int i = 0; i < objects_.Count; i++)
            {
                objects_[i].system.init();
                objects_[i].system.regEvent();
            }
            LORVETRO.ConsoleCommands.Init();
            // Set last, so isReady stays false until the console commands are also in place.
            inited_ = true;
        }

        void Update()
        {
            float deltaTime = Time.deltaTime;
            for (int i = 0; i < objects_.Count; i++)
            {
                if (objects_[i].isUpdate)
                {
                    objects_[i].system.update(deltaTime);
                }
            }
        }

        void FixedUpdate()
        {
            // Uses the fixed step rather than the frame delta, matching Unity's physics tick.
            float deltaTime = Time.fixedDeltaTime;
            for (int i = 0; i < objects_.Count; i++)
            {
                if (objects_[i].isUpdate)
                {
                    objects_[i].system.fixUpdate(deltaTime);
                }
            }
        }

        void LateUpdate()
        {
            float deltaTime = Time.deltaTime;
            for (int i = 0; i < objects_.Count; i++)
            {
                if (objects_[i].isUpdate)
                {
                    objects_[i].system.lateUpdate(deltaTime);
                }
            }
        }

        void OnApplicationPause(bool pause)
        {
            // Pause and resume reach every subsystem, regardless of isUpdate.
            for (int i = 0; i < objects_.Count; i++)
            {
                if (pause)
                {
                    objects_[i].system.onPause();
                }
                else
                {
                    objects_[i].system.onResume();
                }
            }
        }

        void OnApplicationQuit()
        {
            shutdownObjects();
        }

        void OnDestroy()
        {
            shutdownObjects();
        }
        #endregion

        #region 子类重载
        public virtual void awake()
        {
            // An override must call this base method, or Game.Get keeps returning null.
            instance = this;
            // Passes PureMVC a factory that returns this Game, making it the facade instance that
            // Facade.GetInstance hands out if none was created earlier.
            PureMVC.Patterns.Facade.Facade.GetInstance(() => this);
        }

        // 子类在此注册 proxy 与 command
        public virtual void init()
        {
        }

        // 子类在此用 addObject 加入子系统
        protected virtual void addObjects()
        {
        }

        public virtual bool isReady()
        {
            return inited_;
        }
        #endregion

        // isUpdate：是否每帧调用 update/fixUpdate/lateUpdate
        public T addObject<T>(T obj, bool isUpdate) where T : IGameSubSystem
        {
            objects_.Add(new SubSystemEntry { system = obj, isUpdate = isUpdate });
            return obj;
        }

        public T findObject<T>() where T : class
        {
            // Returns the first subsystem in add order that is a T, or null if none is.
            for (int i = 0; i < objects_.Count; i++)
            {
                T obj = objects_[i].system as T;
                if (obj != null)
                {
                    return obj;
                }
            }
            return null;
        }

        public void resetWhenBackToLogin()
        {
            for (int i = 0; i < objects_.Count; i++)
            {
                objects_[i].system.resetWhenBackToLogin();
            }
        }

        private void shutdownObjects()
        {
            // Both OnApplicationQuit and OnDestroy can run on exit; the flag limits shutdown to a
            // single pass.
            if (shutdown_)
            {
                return;
            }
            shutdown_ = true;
            for (int i = objects_.Count - 1; i >= 0; i--)
            {
                // Runs in reverse order, and each system has removeEvent called right before its
                // shutdown.
                objects_[i].system.removeEvent();
                objects_[i].system.shutdown();
            }
        }

        #region IFacade
        private IController Controller_
        {
            // GetInstance creates the core only on first use and returns the same object on later
            // calls.
            get { return PureMVC.Core.Controller.GetInstance(() => new PureMVC.Core.Controller()); }
        }

        private IModel Model_
        {
            get { return PureMVC.Core.Model.GetInstance(() => new PureMVC.Core.Model()); }
        }

        private IView View_
        {
            get { return PureMVC.Core.View.GetInstance(() => new PureMVC.Core.View()); }
        }

        public void RegisterCommand(string notificationName, Func<ICommand> commandFunc)
        {
            Controller_.RegisterCommand(notificationName, commandFunc);
        }

        public void RemoveCommand(string notificationName)
        {
            Controller_.RemoveCommand(notificationName);
        }

        public void RegisterProxy(IProxy proxy)
        {
            Model_.RegisterProxy(proxy);
        }

        public IProxy RetrieveProxy(string proxyName)
        {
            return Model_.RetrieveProxy(proxyName);
        }

        public void RegisterMediator(IMediator mediator)
        {
            View_.RegisterMediator(mediator);
        }

        public IMediator RemoveMediator(string mediatorName)
        {
            return View_.RemoveMediator(mediatorName);
        }

        public void SendNotification(string notificationName, object body = null, string type = null)
        {
            // Wraps the arguments in a Notification and routes it through the View's observers.
            NotifyObservers(new Notification(notificationName, body, type));
        }

        public void NotifyObservers(INotification notification)
        {
            View_.NotifyObservers(notification);
        }
        #endregion
    }
}
