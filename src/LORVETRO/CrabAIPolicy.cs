/*
 * Crab decision that ignores distance: it attacks when attackInterval runs out and otherwise
 * repositions with 跑位.
 */
namespace LORVETRO {
    public class CrabAIPolicy : EnemyAttackAIPolicy {

        public CrabAIPolicy(RoleCharacter character) : base(character) {

        }

        protected override void AIDecision(Character nowTarget) {
            attackInterval -= timeBar;
            if (attackInterval <= 0) {
                enemy.SetAI(EAIState.战斗);
                SetAttackInterval();
                return;
            }
            enemy.SetAI(EAIState.跑位);
        }
    }
}
