/*
 * HongLian companion fighting style driven by a target position, checked in this order: a pending
 * 极移 request first, then a gas attack when not separated, then the normal skill in attackRange. It
 * uses 跑位 when the skill is on cooldown and approaches when out of range.
 */
using UnityEngine;

namespace LORVETRO {
    public class HongLianAIPolicy : ShiLingAIPolicy {
        private HongLian hongLian;

        public bool realeaseY;
        public bool continueY;

        public HongLianAIPolicy(RoleCharacter character) : base(character) {
            hongLian = (HongLian)character;
        }

        protected override void ThinkStyle() {
            // With no target position, the style does nothing this step.
            Vector3? posTarget = hongLian.GetTargetPos();
            if (posTarget!=null) {
                // With both flags set, two steps issue 极移, first with false and then with true,
                // before normal decisions resume. With only realeaseY set, one step issues it with
                // true.
                if (realeaseY) {
                    hongLian.SetSequentState(ERoleState.极移, !continueY);
                    if (continueY) {
                        continueY = false;
                    }
                    else {
                        realeaseY = false;
                    }
                    return;
                }
                if (!hongLian.isSeparation) {
                    if (hongLian.CheckGas()) {
                        // The gas attack fires regardless of distance.
                        hongLian.SetAI(EAIState.战斗, RoleStateHongLian.飞燕);
                        return;
                    }
                }
                if (Vector3.Distance(hongLian.transform.position, (Vector3)posTarget) < attackRange) {
                    PlayerSkill attack = GetAttack();
                    if (attack!=null){
                        hongLian.SetAI(EAIState.战斗, attack.roleState);
                    }
                    else {
                        hongLian.SetAI(EAIState.跑位);
                    }
                }
                else {
                    if (hongLian.sequentState != ERoleState.极移) {
                        hongLian.SetAI(EAIState.靠近);
                    }
                }
            }
        }

        public PlayerSkill GetAttack() {
            // shiLing is the same character object as hongLian; both are cast from the constructor
            // argument.
            PlayerSkill normalSkillData = shiLing.normalSkill;
            if (normalSkillData.nowCooldownDuration <= 0) {
                return normalSkillData;
            }
            return null;
        }
    }
}
