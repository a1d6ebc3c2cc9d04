// Stand-in for PureMVC C# Standard 2.x: PureMVC.Core.Model (the proxies by name).
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Core
{
    /// <summary>
    /// Unlike PureMVC, constructing a Model neither sets instance nor throws when one exists.
    /// </summary>
    public class Model : IModel
    {
        protected static IModel instance;
        protected readonly Dictionary<string, IProxy> proxyMap = new Dictionary<string, IProxy>();

        public static IModel GetInstance(Func<IModel> modelFunc)
        {
            if (instance == null)
            {
                instance = modelFunc();
            }
            return instance;
        }

        public virtual void RegisterProxy(IProxy proxy)
        {
            proxyMap[proxy.ProxyName] = proxy;
            proxy.OnRegister();
        }

        public virtual IProxy RetrieveProxy(string proxyName)
        {
            return proxyMap.TryGetValue(proxyName, out IProxy proxy) ? proxy : null;
        }

    }
}
