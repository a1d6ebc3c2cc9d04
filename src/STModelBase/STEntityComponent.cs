/*
 * Links a component to its Entity; OnDestroy clears that link, so an override that skips the base
 * call leaves Entity still set.
 */
namespace Stars
{
    // 实体组件的基类（如 STModel）：挂在一个实体上，随实体 Tick / LateUpdate，销毁时与实体断开
    public class STEntityComponent
    {
        // 所属实体
        public Entity Entity
        {
            get;
            set;
        }

        // deltime 为毫秒
        internal virtual void Tick(uint deltime)
        {
        }

        public virtual void LateUpdate(uint deltime)
        {
        }

        internal virtual void OnDestroy()
        {
            Entity = null;
        }
    }
}
