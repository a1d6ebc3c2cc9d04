/*
 * Drives a two-phase effect through the animator integer "EMotion". Birth shows the object and
 * sets 0; Boom sets 1 and hides the object 0.5 seconds later through the timer service's time-stop
 * wait. The three subclasses add no behaviour and only give each use its own component type.
 */
using System.Collections;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 出现、爆开两段的特效（冰冻冰块、娃娃强化范围）：Birth 显示并播放出现（动画 EMotion = 0），
    /// Boom 播放爆开（EMotion = 1），boomTime 秒后隐藏，回到缓存池
    /// </summary>
    public class BirthBoomEffect : MonoBehaviour
    {
        private const float boomTime = 0.5f;

        public void Birth()
        {
            // Cancels a hide still pending from an earlier Boom. Without this, a reused instance
            // could vanish right after reappearing.
            StopAllCoroutines();
            gameObject.SetActive(true);
            SetMotion(0);
        }

        public void Boom()
        {
            SetMotion(1);
            // A coroutine can only start on an active object, so Boom is meant to follow Birth.
            StartCoroutine(IEBoom());
        }

        private IEnumerator IEBoom()
        {
            yield return TimerService.Instance.WaitWithTimeStop(boomTime);
            gameObject.SetActive(false);
        }

        private void SetMotion(int motion)
        {
            // The animator is looked up on each call among the children. Without one, no motion is
            // set, but Boom still hides the object.
            Animator animator = GetComponentInChildren<Animator>();
            if (animator != null)
            {
                animator.SetInteger("EMotion", motion);
            }
        }
    }

    /// <summary>
    /// 冰冻的冰块（EnemyStateFrozen）：冻结时出现，解冻时碎开
    /// </summary>
    public class BreakRect : BirthBoomEffect
    {
    }

    /// <summary>
    /// 娃娃强化线路 A 的范围：娃娃落下时出现，爆炸时爆开
    /// </summary>
    public class DollNeed : BirthBoomEffect
    {
    }

    /// <summary>
    /// 娃娃强化线路 B 的范围：娃娃落下时出现，爆炸时爆开
    /// </summary>
    public class DollBNeed : BirthBoomEffect
    {
    }
}
