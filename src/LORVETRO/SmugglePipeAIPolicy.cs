/*
 * Pipe smuggler decision that measures reach by aiSetting.dashDistance and picks an attack phase.
 * 第二阶段 follows a 技能1 or 技能2 when lastHitFlag is false; otherwise 第一阶段 is used. Out of reach, it
 * approaches or patrols like the base.
 */
using UnityEngine;

namespace LORVETRO {
    public class SmugglePipeAIPolicy : EnemyAttackAIPolicy {
        public SmugglePipeAIPolicy(RoleCharacter character) : base(character) {
        }

        protected override void AIDecision(Character nowTarget) {
            attackInterval -= timeBar;
            Vector3 posOwn = enemy.transform.position;
            Vector3 posTarget = nowTarget.transform.position;
            if (Vector3.Distance(posOwn, posTarget) <= aiSetting.dashDistance) {
                if (attackInterval <= 0) {
                    // Both phase branches reset attackInterval. The early return keeps the 第一阶段
                    // call from replacing the 第二阶段 one.
                    if (!enemy.lastHitFlag) {
                        if (enemy.lastSkill == ERoleState.技能1 || enemy.lastSkill == ERoleState.技能2) {
                            enemy.SetAI(EAIState.战斗, EAttackPeriod.第二阶段);
                            SetAttackInterval();
                            return;
                        }
                    }
                    enemy.SetAI(EAIState.战斗, EAttackPeriod.第一阶段);
                    SetAttackInterval();
                }
                else {
                    enemy.SetAI(EAIState.跑位);
                }
            }
            else {
                if (allowNear) {
                    if (enemy.aiState != EAIState.靠近) {
                        if (!isFindTarget) {
                            enemy.ShowExpress(ECharacterExpress.感叹号红);
                            isFindTarget = true;
                        }
                        // The cast below needs an AINear behaviour after this SetAI.
                        enemy.SetAI(EAIState.靠近);
                        ((AINear)enemy.aiBehaviour).aiType = aiType;
                    }
                }
                else {
                    SetPatrol();
                }
            }
        }
    }
}
