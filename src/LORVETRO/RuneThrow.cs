/*
 * Throws a rune sprite along an arc to a target point, then hides itself and runs an optional
 * callback. Throw picks the child node for the rune type, resets its rotation, shows it and starts
 * the flight coroutine. After a 0.1 s time-stop-aware wait, each frame adds a constant horizontal
 * velocity and a shrinking vertical speed, while the sprite spins. Deactivation hides all model
 * children, so the next throw shows only its own rune.
 */
using System.Collections;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 符文抛物线投掷
    /// </summary>
    public class RuneThrow : PropCharacter
    {
        /// <summary>
        /// speed is units per second along the straight line to the target; g is the vertical
        /// deceleration that shapes the arc.
        /// </summary>
        const float speed = 10;
        const float g = 80;
        ERuneType runeType;
        Vector3 targetPos;
        System.Action callBack;
        GameObject spriteGo;

        protected override string GetModelPath()
        {
            return $"Animation\\角色\\Prop\\{CharacterName}\\model.prefab";
        }

        protected override void SetParam()
        {
            base.SetParam();
            roleTag = "Enemy";
        }

        protected override void OnDeactive()
        {
            base.OnDeactive();
            FTHelper.InactiveChildren(model.transform);
        }

        public void Throw(ERuneType runeType, Vector3 targetPos, System.Action callBack = null)
        {
            this.runeType = runeType;
            this.targetPos = targetPos;
            this.callBack = callBack;

            string spritePath = null;
            switch (runeType)
            {
                case ERuneType.红符石:
                    spritePath = "红色";
                    break;
                case ERuneType.蓝符石:
                    spritePath = "蓝色";
                    break;
                case ERuneType.黄符石:
                    spritePath = "黄色";
                    break;
            }
            // Rune types other than the three handled leave spritePath null: no sprite is shown,
            // no flight starts, and the callback is never invoked.
            if (spritePath != null)
            {
                spriteGo = FTHelper.FindChildNode(gameObject, spritePath).gameObject;
                spriteGo.transform.localEulerAngles = Vector3.zero;
                spriteGo.SetActive(true);
                StartCoroutine(IEThrow());
            }
        }

        protected IEnumerator IEThrow()
        {
            yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.1f);
            float time = 0;
            // Example: a target 5 units away gives moveTime 0.5 s and riseTime 0.25 s. The upward
            // speed starts at 0.25 × 80 = 20, reaches zero at the apex about 2.5 units up, and
            // ends at −20. The vertical moves cancel out, so the rune lands level with the
            // straight path. eulerSpeed 4320 turns the sprite 2160° over the flight.
            float moveTime = Vector3.Distance(transform.position, targetPos) / speed;
            float riseTime = moveTime / 2;
            float eulerSpeed = 1080 / riseTime;
            var directionSpeed = (targetPos - transform.position).normalized * speed;
            while (time < moveTime)
            {
                // Vertical speed falls linearly with time, which makes the arc symmetric around
                // riseTime.
                var upSpeed = (riseTime - time) * g;
                //速度导致的向上
                transform.Translate((directionSpeed + Vector3.up * upSpeed) * Time.deltaTime, Space.World);
                //自旋转
                var rota = eulerSpeed * time;
                spriteGo.transform.localEulerAngles = new Vector3(0, 0, rota);
                // time is advanced after the yield, so the last step can carry slightly past
                // moveTime and the end point is approximate.
                yield return null;
                time += Time.deltaTime;
            }
            // Hiding also stops this coroutine's object from running further, so the callback is
            // invoked right after, in the same step.
            gameObject.SetActive(false);
            callBack?.Invoke();
        }

    }
}
