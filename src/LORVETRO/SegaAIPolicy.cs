/*
 * Sega decision that ignores distance and alternates 战斗 and 跑位 according to attackInterval.
 */
namespace LORVETRO {
    public class SegaAIPolicy : EnemyAttackAIPolicy {

        public SegaAIPolicy(RoleCharacter character) : base(character) {
            autoStatic = false;
            allowWander = false;
        }

        protected override void AIDecision(Character nowTarget) {
            attackInterval -= timeBar;
            // The interval keeps draining while 虚弱, but the state is left untouched.
            if (enemy.aiState == EAIState.虚弱) {
                return;
            }
            else if (attackInterval <= 0) {
                enemy.SetAI(EAIState.战斗);
                SetAttackInterval();
            }
            else {
                enemy.SetAI(EAIState.跑位);
            }
        }
    }
}
