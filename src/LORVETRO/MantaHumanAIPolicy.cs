/*
 * Manta rider decision tied to the scene's GovernorNormal. It does nothing until a governor
 * exists, and sets itself to 死透 when airborne after the governor reaches 死亡. Otherwise it attacks
 * by attackInterval, repositioning on the ground and holding still in the air.
 */
namespace LORVETRO {
    public class MantaHumanAIPolicy : EnemyAttackAIPolicy {
        private MantaHuman manta;
        private GovernorNormal governor;

        public MantaHumanAIPolicy(RoleCharacter character) : base(character) {
            autoStatic = false;
            allowWander = false;
            manta = (MantaHuman)character;
        }

        protected override void AIDecision(Character nowTarget) {
            // Cached lazily from EnemyService. attackInterval does not drain while no governor
            // exists.
            if (governor == null) {
                governor = EnemyService.Instance.governorNormal;
            }
            if (governor == null) {
                return;
            }
            if (!manta.isOnGround && governor.sequentState == ERoleState.死亡) {
                manta.SetSequentState(ERoleState.死透);
                return;
            }
            attackInterval -= timeBar;
            if (attackInterval <= 0) {
                enemy.SetAI(EAIState.战斗);
                SetAttackInterval();
            }
            else {
                if (manta.isOnGround) {
                    enemy.SetAI(EAIState.跑位);
                }
                else {
                    enemy.SetAI(EAIState.静止);
                }
            }
        }
    }
}
