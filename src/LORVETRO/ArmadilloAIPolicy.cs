/*
 * Armadillo decision that ignores distance and alternates between 战斗 and 对峙 according to
 * attackInterval.
 */
namespace LORVETRO {
    public class ArmadilloAIPolicy : EnemyAttackAIPolicy {
        public ArmadilloAIPolicy(RoleCharacter character) : base(character) {

        }

        protected override void AIDecision(Character nowTarget) {
            // Drained before the 停滞 check, so time spent in 停滞 still counts toward the next
            // attack.
            attackInterval -= timeBar;
            if (enemy.aiState == EAIState.停滞) {
                return;
            }
            if (attackInterval <= 0) {
                enemy.SetAI(EAIState.战斗);
                SetAttackInterval();
            }
            else {
                enemy.SetAI(EAIState.对峙);
            }
        }
    }
}
