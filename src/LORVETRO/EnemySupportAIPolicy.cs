/*
 * Support enemy AI that refreshes its support target on every step. While free, it runs the base
 * distance decision against that target and tags its approach with 支援.
 */
namespace LORVETRO {
    public class EnemySupportAIPolicy : EnemyAIPolicy {
        public EnemySupportAIPolicy(RoleCharacter character) : base(character) {
            aiType = EAIPolicyType.支援;
        }

        protected override void ThinkFunction() {
            if (CheckStatic()) {
                return;
            }
            Character roleCharacter = enemy.GetSupportTarget();
            enemy.ChangeSupportTarget(roleCharacter);
            if (enemy.IsFree()) {
                AIDecision(roleCharacter);
            }
        }
    }
}
