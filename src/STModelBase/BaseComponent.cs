/*
 * Base for model parts owned by an entity component through Owner; Tick and LateUpdate do nothing
 * until a subclass overrides them.
 */
namespace Stars
{
    // 模型组件的基类：属于某个实体组件（STModel），随其 Tick / LateUpdate
    public class BaseComponent
    {
        // 所属的实体组件
        protected STEntityComponent mOwner;

        public STEntityComponent Owner
        {
            get { return mOwner; }
            set { mOwner = value; }
        }

        // deltime 为毫秒
        internal virtual void Tick(uint deltime)
        {
        }

        public virtual void LateUpdate(uint deltime)
        {
        }
    }
}
