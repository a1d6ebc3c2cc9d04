/*
 * Base behaviour for an interaction prompt. Init stores the trigger, event key and character,
 * resets isExecuted and registers this prompt as PlayerEventListener's current event. Trigger runs
 * the handlers registered for that key, and Exit removes the prompt icon.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 玩家对场景中物体交互事件基类--UI提示界面为此类
    /// </summary>
    public class InteractiveEvent : MonoBehaviour
    {
        public SceneTriggerEvent sceneTriggerEvent;
        public PlayerEvent pe;
        public bool isExecuted = false;//本次接触是否已经触发了互动事件

        protected Character character;

        /// <summary> 初始化 </summary>
        public virtual void Init(SceneTriggerEvent _sceneTriggerEvent, PlayerEvent _pe, Character _character)
        {
            sceneTriggerEvent = _sceneTriggerEvent;
            pe = _pe;
            character = _character;
            isExecuted = false;

            //更新注册信息
            PlayerEventListener.SetCurrentEvent(this);
        }

        /// <summary> 触发 </summary>
        public virtual void Trigger()
        {
            // While a movie runs, nothing happens and isExecuted stays false.
            if (FTConfig.IsMovieRunning)
                return;

            //角色操作直接播放事件
            PlayerEventListener.ExecuteEventNoCheck(pe);
            //标记为本次接触已经触发过互动事
            isExecuted = true;
        }

        /// <summary> 离开 </summary>
        public virtual void Exit()
        {
            sceneTriggerEvent.DestroyInteractiveIcon();
        }
    }
}
