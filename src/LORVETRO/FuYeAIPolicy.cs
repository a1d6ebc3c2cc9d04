/*
 * FuYe companion fighting style, called when there is a valid target. In attackRange, it uses the
 * skill chosen by GetAttack; if none is ready, it falls back to 跑位 when separated or 对峙 when not.
 * Out of range, it approaches unless in the middle of 极移.
 */
using UnityEngine;

namespace LORVETRO {
    public class FuYeAIPolicy : ShiLingAIPolicy {
        private FuYe fuYe;

        public FuYeAIPolicy(RoleCharacter character) : base(character) {
            fuYe = (FuYe)character;
        }

        protected override void ThinkStyle() {
            Character roleCharacter = fuYe.ATKTarget;
            if (Vector3.Distance(fuYe.transform.position, roleCharacter.transform.position) < attackRange) {
                PlayerSkill attack = GetAttack();
                if (attack != null) {
                    fuYe.SetAI(EAIState.战斗, attack.roleState);
                }
                else {
                    if (fuYe.isSeparation) {
                        fuYe.SetAI(EAIState.跑位);
                    }
                    else {
                        fuYe.SetAI(EAIState.对峙);
                    }
                }
            }
            else {
                if (fuYe.sequentState != ERoleState.极移) {
                    fuYe.SetAI(EAIState.靠近);
                }
            }
        }

        /// <summary>
        /// The special skill is preferred when not separated and CheckGas passes. Otherwise the
        /// normal skill is returned once its cooldown reaches zero, else null.
        /// </summary>
        public PlayerSkill GetAttack() {
            PlayerSkill normalSkillData = fuYe.normalSkill;
            PlayerSkill gasSkill = fuYe.specialSkill;
            if (!fuYe.isSeparation) {
                if (fuYe.CheckGas()) {
                    return gasSkill;
                }
            }
            if (normalSkillData.nowCooldownDuration <= 0) {
                return normalSkillData;
            }
            return null;
        }
    }
}
