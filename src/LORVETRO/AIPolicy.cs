/*
 * Drives a character's AI through a per-frame behaviour object and a periodic decision step.
 * Update advances aiRole.aiBehaviour every frame and calls ThinkFunction once the accumulated
 * frame time passes timeBar. It does this only when the player-controllable setting is on or the
 * role is wildlife. Otherwise, only free roles in 跟随 or 探索 get behaviour updates, and no decisions
 * run. Subclasses override OnStart, ThinkFunction and SidClimbStairs, use CheckStatic to stop
 * early, and count attackInterval and changeTargetInterval down in seconds.
 */
using System.Collections;
using UnityEngine;

namespace LORVETRO {
    public class AIPolicy {
        /// <summary>
        /// Seconds between decision steps. Subclasses subtract it from attackInterval on each step,
        /// so that interval is measured in seconds.
        /// </summary>
        protected float timeBar = 0.5f;
        protected bool autoStatic = true;

        public SceneProxy sceneProxy;
        public RoleCharacter aiRole;
        public AISetting aiSetting;

        public float attackRange;
        public float attackInterval;
        protected float timer;

        public float changeTargetInterval;

        public AIPolicy(RoleCharacter character) {
            aiRole = character;
            sceneProxy = Stars.Game.Get().RetrieveProxy(typeof(SceneProxy).Name) as SceneProxy;
        }

        public virtual void OnStart() {

        }

        public virtual void Update() {
            // Without player control, ThinkFunction never runs here.
            if (!FTConfig.IsPlayerControllable && !FTHelper.IsWildlife(aiRole.CharacterId)) {
                if (aiRole.aiBehaviour != null) {
                    if ((aiRole.aiState== EAIState.跟随 || aiRole.aiState == EAIState.探索) && aiRole.IsFree()) {
                        aiRole.aiBehaviour.MyUpdate();
                    }
                }
            } else {
                if (aiRole.aiBehaviour != null) {
                    aiRole.aiBehaviour.MyUpdate();
                }
                timer += Time.deltaTime;
                if (timer > timeBar) {
                    // Leftover frame time is dropped on reset, so steps come slightly more than
                    // timeBar apart.
                    timer = 0;
                    ThinkFunction();
                }
            }
        }

        protected virtual void ThinkFunction() {

        }

        protected bool CheckStatic() {
            // A true result tells the caller to skip the rest of its step. With autoStatic off,
            // only death forces 静止.
            if (aiRole.isDead || (autoStatic && !aiRole.IsFree())) {
                aiRole.SetAI(EAIState.静止);
                return true;
            }
            return false;
        }

        protected virtual void SidClimbStairs() {

        }

        protected void SetChangeInterval(float timeOffset = 0) {
            // The int overload of Random.Range excludes its upper bound, so the base is 0.5 to 0.9
            // seconds. SetChangeInterval(3) gives 3.5 to 3.9.
            changeTargetInterval = timeOffset + (float)Random.Range(5, 10) * 0.1f;
            aiRole.StartCoroutine(ChangeIntervalReduce());
        }

        private IEnumerator ChangeIntervalReduce() {
            // Counts down in 0.1-second steps on aiRole's coroutine runner and stops once the
            // value drops below zero.
            while (changeTargetInterval >= 0) {
                yield return new WaitForSeconds(0.1f);
                changeTargetInterval -= 0.1f;
            }
        }

        public void SetAttackInterval(float interval = 0, bool hasRandom = true) {
            // An interval of exactly 0 means aiSetting.attackInterval is used, so aiSetting must
            // already be loaded. The roll of -5 to 4 adds -0.5 to +0.4 seconds: a setting of 2
            // with a roll of -3 gives 1.7.
            attackInterval = (interval == 0) ? aiSetting.attackInterval : interval;
            if (hasRandom) {
                attackInterval += (float)Random.Range(-5, 5) * 0.1f;
            }
        }
    }
}
