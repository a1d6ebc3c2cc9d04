/*
 * Pool gangster decision that starts hidden and returns to 隐身 after more than 40 hits. While
 * visible, it attacks or holds 静止 within attackRange and does nothing when the target is farther
 * away.
 */
using UnityEngine;

namespace LORVETRO {
    public class GangsterPoolAIPolicy : EnemyAttackAIPolicy {
        public GangsterPoolAIPolicy(RoleCharacter character) : base(character) {
            autoStatic = false;
            allowWander = false;
        }

        public override void OnStart() {
            // The base runs first, since its SetPatrol would otherwise replace 隐身.
            base.OnStart();
            aiRole.SetAI(EAIState.隐身);
        }


        protected override void AIDecision(Character nowTarget) {
            // Resetting the count means another 41 hits are needed before it hides again.
            if (enemy.beHarmCount > 40) {
                enemy.beHarmCount = 0;
                enemy.SetAI(EAIState.隐身);
                return;
            }
            // attackInterval does not drain while hidden.
            if (enemy.aiState != EAIState.隐身) {
                attackInterval -= timeBar;
                Vector3 posOwn = enemy.transform.position;
                Vector3 posTarget = nowTarget.transform.position;
                if (Vector3.Distance(posOwn, posTarget) <= attackRange) {
                    if (attackInterval <= 0) {
                        enemy.SetAI(EAIState.战斗);
                        SetAttackInterval();
                    }
                    else {
                        enemy.SetAI(EAIState.静止);
                    }
                }
            }
        }
    }
}
