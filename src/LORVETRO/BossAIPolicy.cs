/*
 * Boss decision that replaces the shared target logic. It picks a random target only when it has
 * none or the current one is no longer effective, then alternates 战斗 and 跑位 without checking
 * distance.
 */
namespace LORVETRO {
    public class BossAIPolicy : EnemyAttackAIPolicy {
        public BossAIPolicy(RoleCharacter character) : base(character) {
            autoStatic = false;
            allowWander = false;
        }

        protected override void ThinkFunction() {
            if (CheckStatic()) {
                return;
            }
            if (enemy.IsFree()) {
                if (aiRole.ATKTarget == null || !EnemyService.Instance.CheckTargetEffective(aiRole.ATKTarget)) {
                    Character roleCharacter = enemy.GetATKTargetRandom();
                    enemy.ChangeATKTarget(roleCharacter, false, true);
                }
                // Drained only while free, and even when no target was found, so the boss can
                // attack as soon as a target appears.
                attackInterval -= timeBar;
                if (aiRole.ATKTarget == null) {
                    return;
                }
                if (attackInterval <= 0) {
                    enemy.SetAI(EAIState.战斗);
                    SetAttackInterval();
                }
                else {
                    enemy.SetAI(EAIState.跑位);
                }
            }
        }
    }
}
