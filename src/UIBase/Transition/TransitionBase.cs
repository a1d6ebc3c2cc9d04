/*
 * Runs screen transitions as coroutines. TransitionOut stops any pending reveal and restarts the
 * cover, moving progress from its current value to 1 over TransitionOutConfig.Duration, then
 * clears and calls outComplete. TransitionIn waits until no cover is running, calls
 * InitTransitionIn, moves progress to 0 over TransitionInConfig.Duration and calls
 * OnTransitionInEnd. Subclasses draw each step in SetProgress.
 */
using System.Collections;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 转场基类：TransitionOut 遮住画面（完成后调用 outComplete），TransitionIn 露出画面。
    /// 用不受时间缩放影响的时间推进，进度 0 为完全露出、1 为完全遮住
    /// </summary>
    public abstract class TransitionBase : MonoBehaviour
    {
        /// <summary>
        /// 转场的时间设置
        /// </summary>
        public class TransitionConfig
        {
            public float Duration = 0.5f;
        }

        public TransitionConfig TransitionInConfig = new TransitionConfig();
        public TransitionConfig TransitionOutConfig = new TransitionConfig();

        /// <summary>
        /// 画面完全遮住后调用（调用前清空，回调里可以再发起转场）
        /// </summary>
        public Callback outComplete;

        //当前遮住的程度
        protected float progress;

        private Coroutine outCoroutine;
        private Coroutine inCoroutine;

        public virtual void InitTransitionOut()
        {
        }

        public virtual void InitTransitionIn()
        {
        }

        public void TransitionOut()
        {
            // The pending reveal is stopped, so calling TransitionOut after TransitionIn leaves
            // the screen covered.
            if (inCoroutine != null)
            {
                StopCoroutine(inCoroutine);
                inCoroutine = null;
            }
            if (outCoroutine != null)
            {
                StopCoroutine(outCoroutine);
            }
            outCoroutine = StartCoroutine(DoTransitionOut());
        }

        public void TransitionIn()
        {
            if (inCoroutine != null)
            {
                StopCoroutine(inCoroutine);
            }
            inCoroutine = StartCoroutine(DoTransitionIn());
        }

        private IEnumerator DoTransitionOut()
        {
            float duration = TransitionOutConfig.Duration;
            // Starting from the current progress lets an interrupted transition continue without a
            // jump. Example: with start 0.4 and a duration of 0.5 s, progress is 0.7 after 0.25 s.
            float start = progress;
            // Unscaled time keeps the transition running while Time.timeScale is 0. A duration of
            // 0 skips the loop and sets the end value at once.
            for (float time = 0; time < duration; time += Time.unscaledDeltaTime)
            {
                SetProgress(Mathf.Lerp(start, 1f, time / duration));
                yield return null;
            }
            SetProgress(1f);
            outCoroutine = null;

            // outComplete is cleared before the call, so a callback that sets a new outComplete
            // and starts another transition out does not lose it afterwards.
            Callback callback = outComplete;
            outComplete = null;
            if (callback != null)
            {
                callback();
            }
        }

        private IEnumerator DoTransitionIn()
        {
            //正在遮住时先等遮住完成（保证 outComplete 被调用）
            while (outCoroutine != null)
            {
                yield return null;
            }
            InitTransitionIn();
            float duration = TransitionInConfig.Duration;
            float start = progress;
            for (float time = 0; time < duration; time += Time.unscaledDeltaTime)
            {
                SetProgress(Mathf.Lerp(start, 0f, time / duration));
                yield return null;
            }
            SetProgress(0f);
            inCoroutine = null;
            OnTransitionInEnd();
        }

        /// <summary>
        /// 按遮住程度刷新画面
        /// </summary>
        protected abstract void SetProgress(float value);

        protected virtual void OnTransitionInEnd()
        {
        }
    }
}
