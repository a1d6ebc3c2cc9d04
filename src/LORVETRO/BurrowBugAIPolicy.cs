/*
 * Burrowing enemy decision that ignores distance and never wanders: it attacks when attackInterval
 * runs out and otherwise holds 静止.
 */
namespace LORVETRO {
    public class BurrowBugAIPolicy : EnemyAttackAIPolicy {
        public BurrowBugAIPolicy(RoleCharacter character) : base(character) {
            autoStatic = false;
            allowWander = false;
        }

        protected override void AIDecision(Character nowTarget) {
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
