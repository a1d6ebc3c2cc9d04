/*
 * Robel boss decision that mirrors BossAIPolicy's random retargeting but holds 防御 instead of 跑位
 * between attacks.
 */
namespace LORVETRO {
    public class RobelAIPolicy : BossAIPolicy {
        public RobelAIPolicy(RoleCharacter character) : base(character) {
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
                // Unlike the base boss, there is no null-target return, so the attack choice is
                // made even if no target was found.
                attackInterval -= timeBar;
                if (attackInterval <= 0) {
                    enemy.SetAI(EAIState.战斗);
                    SetAttackInterval();
                }
                else {
                    enemy.SetAI(EAIState.防御);
                }
            }
        }
    }
}
