using Stars;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 场景子管理器基类（MapMgr、EventMgr 等）
    /// 由 GameFacade 直接 new 出来，不挂在 GameObject 上，Unity 不会发消息给它；
    /// GameFacade 在自己的 Awake/Start/Update/LateUpdate/FixedUpdate/OnDestroy 中逐个转发，每个只调用一次
    /// </summary>
    public class SubMgr : MonoBehaviour
    {
        protected SceneProxy sceneProxy;

        public virtual void Awake()
        {
            sceneProxy = Game.Get().RetrieveProxy("SceneProxy") as SceneProxy;
        }

        public virtual void Start()
        {
        }

        public virtual void Update()
        {
        }

        public virtual void LateUpdate()
        {
        }

        public virtual void FixedUpdate()
        {
        }

        public virtual void OnDestroy()
        {
        }
    }
}
