/*
 * Attacking enemy AI that keeps its target up to date before each decision. It finds the nearest
 * target when it has none, drops one that is no longer effective, and every 15 seconds swaps a
 * low-health player target for a healthier one. With no target it patrols; otherwise AIDecision
 * runs only while the enemy is free.
 */
using UnityEngine;

namespace LORVETRO {
    public class EnemyAttackAIPolicy : EnemyAIPolicy {
        public EnemyAttackAIPolicy(RoleCharacter character) : base(character) {
            aiType = EAIPolicyType.攻击;
        }

        protected override void ThinkFunction() {
            if (CheckStatic()) {
                return;
            }
            if (enemy.ATKTarget == null || !enemy.ATKTarget.gameObject.activeSelf) {
                // Searches are throttled by changeTargetInterval: 0.5 to 0.9 seconds after a
                // success, 3.5 to 3.9 after a failure.
                if (changeTargetInterval <= 0) {
                    bool hasTarget = false;
                    Character roleCharacter = enemy.GetATKTargetByDistance(false);
                    if (roleCharacter != null) {
                        hasTarget = SetAttackTarget(roleCharacter);
                    }
                    if (hasTarget) {
                        SetChangeInterval();
                    }
                    else {
                        SetChangeInterval(3);
                    }
                }
            }
            else {
                Character nowTarget = enemy.ATKTarget;
                if (!EnemyService.Instance.CheckTargetEffective(nowTarget)) {
                    SetAttackTarget(null);
                }else if (Time.time - timeSwichLowHpPlayer > 15) {
                    Player player = nowTarget.GetComponent<Player>();
                    if (player != null) {
                        // A player under 20% health is swapped for the first player in the map
                        // list above 20%. If none qualifies, the target stays.
                        float isLow = 0.2f;
                        if (player.GetHpRate() < isLow) {
                            var list = GameFacade.GetMapMgr().GetAllPlayer();
                            foreach (var item in list) {
                                if (item.GetHpRate() > isLow) {
                                    SetAttackTarget(item);
                                    break;
                                }
                            }
                        }
                    }
                    // Updated whether or not a swap happened, so the check runs at most once per
                    // 15 seconds. It starts at 0, so the first check comes after the first 15
                    // seconds of game time.
                    timeSwichLowHpPlayer = Time.time;
                }
            }
            if (enemy.ATKTarget == null) {
                SetPatrol();
                return;
            }
            if (enemy.IsFree()) {
                AIDecision(enemy.ATKTarget);
            }
        }

        private float timeSwichLowHpPlayer;

        protected bool SetAttackTarget(Character target) {
            bool canNear = allowNear;
            if (target != null) {
                // For these enemy ids, a target already within attackRange is taken without
                // approaching.
                if (enemy.enemyId == EEnemyId.炸弹走私犯 || enemy.enemyId == EEnemyId.手弩混混 || enemy.enemyId == EEnemyId.小蝠鲼 || enemy.enemyId == EEnemyId.钻地虫 || enemy.enemyId == EEnemyId.总督警卫) {
                    if (Vector3.Distance(aiRole.transform.position, target.transform.position) < aiRole.aiPolicy.attackRange) {
                        canNear = false;
                    }
                }
            }
            // A null target keeps allowNear as passed. The caller treats the result as whether a
            // target was acquired.
            return enemy.ChangeATKTarget(target, canNear, false);
        }
    }
}
