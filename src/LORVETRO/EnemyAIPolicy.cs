/*
 * Shared enemy AI that loads the enemy's aiSetting on start and patrols or idles when it has no
 * target. On each step it chooses between attacking, confronting, repositioning, approaching and
 * patrolling, based on distance and attackInterval. OnStart must run before any decision step,
 * since enemy and aiSetting are only set there.
 */
using UnityEngine;

namespace LORVETRO {
    public class EnemyAIPolicy : AIPolicy {
        protected Enemy enemy;

        protected EAIPolicyType aiType;
        protected bool allowNear;
        protected bool isFindTarget;

        protected bool allowWander = true;

        public EnemyAIPolicy(RoleCharacter character) : base(character) {
            // Starting at -1 delays the first decision step by about one extra second.
            timer = -1;
        }

        public override void OnStart() {
            // Called before aiSetting is loaded; this works because a nonzero interval never reads
            // it. The first attack comes 0.5 to 1.4 seconds in.
            SetAttackInterval(1);
            enemy = (Enemy)aiRole;
            var conf = FTConfig.GetEnemyConfigItem(enemy.CharacterId);
            aiSetting = conf.aiSetting;
            attackRange = aiSetting.attackDistance;
            allowNear = !aiSetting.forbiddeMoving;
            SetPatrol();
        }

        public void SetPatrol() {
            // Drops any current target before choosing between patrol and 静止.
            if (enemy.ATKTarget != null) {
                enemy.ChangeATKTarget(null, true, true);
            }
            // Patrol needs both wandering allowed and a movePoint; otherwise the enemy stands
            // still.
            if (allowWander && enemy.movePoint != null) {
                enemy.SetAI(EAIState.巡逻);
            }
            else {
                enemy.SetAI(EAIState.静止);
            }
        }

        protected virtual void AIDecision(Character nowTarget) {
            attackInterval -= timeBar;
            Vector3 posOwn = enemy.transform.position;
            Vector3 posTarget = nowTarget.transform.position;
            if (Vector3.Distance(posOwn, posTarget) <= attackRange) {
                if (attackInterval <= 0) {
                    enemy.SetAI(EAIState.战斗);
                    SetAttackInterval();
                }
                else {
                    if (aiSetting.allowConfront) {
                        enemy.SetAI(EAIState.对峙);
                    }
                    else {
                        enemy.SetAI(EAIState.跑位);
                    }
                }
            }
            else {
                if (allowNear) {
                    // Skipped while already approaching, so the express and aiType are only set
                    // when entering 靠近.
                    if (enemy.aiState != EAIState.靠近) {
                        if (!isFindTarget) {
                            enemy.ShowExpress(ECharacterExpress.感叹号红);
                            isFindTarget = true;
                        }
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
