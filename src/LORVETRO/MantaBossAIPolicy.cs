/*
 * Manta boss decision that retargets randomly every 0.5 to 0.9 seconds, and immediately when the
 * target is missing, inactive or no longer effective. While free, it attacks or holds 静止 according
 * to attackInterval, without checking distance.
 */
namespace LORVETRO {
    public class MantaBossAIPolicy : EnemyAttackAIPolicy {
        public MantaBossAIPolicy(RoleCharacter character) : base(character) {
            autoStatic = false;
            allowWander = false;
        }

        protected override void ThinkFunction() {
            if (CheckStatic()) {
                return;
            }
            if (changeTargetInterval <= 0) {
                enemy.ChangeATKTarget(enemy.GetATKTargetRandom(), allowNear, false);
                SetChangeInterval();
            }
            // This can retarget a second time in the same step if the periodic pick was unusable.
            if (enemy.ATKTarget == null || !enemy.ATKTarget.gameObject.activeSelf || !EnemyService.Instance.CheckTargetEffective(enemy.ATKTarget)) {
                enemy.ChangeATKTarget(enemy.GetATKTargetRandom(), allowNear, false);
            }
            if (enemy.ATKTarget != null && enemy.IsFree()) {
                attackInterval -= timeBar;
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
