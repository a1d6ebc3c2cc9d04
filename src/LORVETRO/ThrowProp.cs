/*
 * Moves an object along an arc to a target point, then runs the callback that a subclass may set.
 * Throw and Repos store the target and start IEThrow. Throw also sets the scale that is applied
 * when flight begins.
 */
using Stars;
using System.Collections;
using UnityEngine;

namespace LORVETRO {
    public class ThrowProp : MonoBehaviour {
        protected delegate void OnFinish();
        protected ThrowProp.OnFinish callBack;
        protected Vector3 targetPos;
        private float scale = 1;
        private const float speed = 10f;
        private const float g = 60f; // 重力加速度

        public virtual void Throw(Vector3 targetPos, float scale = 1f) {
            this.targetPos = targetPos;
            this.scale = scale;
            StartCoroutine(IEThrow());
        }

        public void Repos(Vector3 targetPos) {
            this.targetPos = targetPos;
            StartCoroutine(IEThrow());
        }

        protected IEnumerator IEThrow() {
            yield return TimerService.Instance.WaitWithTimeStop(0.1f);
            this.transform.localScale = Vector3.one * scale;
            float time = 0;
            // Flight time is distance divided by speed. For example, 5 units gives 0.5 s, with the
            // top of the arc at 0.25 s.
            float moveTime = Vector3.Distance(this.transform.position, targetPos) / speed;
            float riseTime = moveTime / 2;

            Vector3 moveDirection = targetPos - this.transform.position;
            while (time < moveTime) {
                yield return null;
                if (!FTConfig.stopTimeFlag) {
                    time += Time.deltaTime;
                    // Vertical speed falls linearly from +g·riseTime to -g·riseTime, so the object
                    // rises and then drops back. For a riseTime of 0.25, the peak is about
                    // 60·0.25²/2 ≈ 1.9 units.
                    float rise = (riseTime - time) * g;
                    transform.Translate(moveDirection.normalized * speed * Time.deltaTime);
                    transform.Translate(Vector3.up * rise * Time.deltaTime);
                }
            }
            if (callBack != null) {
                callBack();
            }
        }
    }
}
