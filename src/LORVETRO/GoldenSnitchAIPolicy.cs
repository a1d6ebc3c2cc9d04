/*
 * Stationary enemy that skips targeting entirely and fires on a fixed cadence.
 */
namespace LORVETRO {
    public class GoldenSnitchAIPolicy : EnemyAIPolicy {
        public GoldenSnitchAIPolicy(RoleCharacter character) : base(character) {
            aiType = EAIPolicyType.攻击;
            // Thinks about every 0.05 seconds. SetAttackInterval(0, false) uses
            // aiSetting.attackInterval with no jitter, so a setting of 2 triggers 战斗 after roughly
            // 40 steps.
            timeBar = 0.05f;
            autoStatic = false;
            allowWander = false;
        }

        protected override void ThinkFunction() {
            if (CheckStatic()) {
                return;
            }
            attackInterval -= timeBar;
            if (attackInterval <= 0) {
                enemy.SetAI(EAIState.战斗);
                SetAttackInterval(0, false);
            }
            else {
                enemy.SetAI(EAIState.静止);
            }
        }
    }
}
