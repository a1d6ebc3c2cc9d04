/*
 * Standard enemy decision that goes static only when dead and skips deciding while already in 战斗,
 * so an ongoing attack is not overridden.
 */
namespace LORVETRO {
    public class AntelopeBoyAIPolicy : EnemyAttackAIPolicy {
        public AntelopeBoyAIPolicy(RoleCharacter character) : base(character) {
            autoStatic = false;
        }

        protected override void AIDecision(Character nowTarget) {
            if (aiRole.aiState == EAIState.战斗) {
                return;
            }
            base.AIDecision(nowTarget);
        }
    }
}
