/*
 * Shared base for story operation classes; its copy constructor passes the event's common fields
 * to BaseEvent.
 */
using System;

namespace LORVETRO
{
    /// <summary>
    /// 各类演出操作（相机、角色、文字、场景、音频、系统、UI）的基类
    /// </summary>
    [Serializable]
    public class DefaultOperation : BaseEvent
    {
        public DefaultOperation()
        { }

        public DefaultOperation(BaseEvent d) : base(d)
        { }
    }
}
