/*
 * Bito decision that runs the shared target logic, then manages a player lock. While locked,
 * bito.lockStayTime drains until the lock is released. While unlocked, lockTimeCount builds until
 * Bito reappears through 出现. Between attacks it repositions without checking distance.
 */
namespace LORVETRO {
    public class BitoAIPolicy : EnemyAttackAIPolicy {
        private float lockTimeCount;
        private Bito bito;

        public BitoAIPolicy(RoleCharacter character) : base(character) {
            bito = (Bito)character;
            autoStatic = false;
            allowWander = false;
        }

        protected override void ThinkFunction() {
            // The lock handling below runs even when the base step returned early.
            base.ThinkFunction();
            if (bito.lockPlayer != null) {
                bito.lockStayTime -= timeBar;
                if (bito.lockStayTime < 0) {
                    bito.SetLock(null);
                    lockTimeCount = 0;
                }
            }
            else {
                lockTimeCount += timeBar;
                // With stayTime 3 and timeBar 0.5, this fires on the seventh unlocked step (3.5).
                // If Bito is busy, the count keeps growing and fires on the first free step.
                if (lockTimeCount > aiSetting.stayTime ) {
                    if (bito.IsFree()) {

                        bito.SetSequentState(ERoleState.出现);
                        lockTimeCount = 0;
                    }
                }
            }
        }

        protected override void AIDecision(Character nowTarget) {
            attackInterval -= timeBar;
            if (attackInterval <= 0) {
                bito.SetAI(EAIState.战斗);
                SetAttackInterval();
            }
            else {
                bito.SetAI(EAIState.跑位);
            }
        }
    }
}
