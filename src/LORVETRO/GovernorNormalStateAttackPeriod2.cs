/*
 * Handover step from the governor to its spear form. Entry spawns the spear character hidden at
 * zero scale, matching the governor's position, direction, posture and level. NextState reveals
 * the spear in its 出场 state and removes the governor, the 光蝠 role and the 射线攻击 character.
 */
using Stars;
using System;
using UnityEngine;

namespace LORVETRO
{
    public class GovernorNormalStateAttackPeriod2 : StateSequent
    {
        private GovernorNormal governorNormal;
        private RoleCharacter governorSpear;

        public GovernorNormalStateAttackPeriod2(RoleCharacter character, ERoleState roleState)
        {
            Init(character, roleState);
            governorNormal = (GovernorNormal)character;
        }

        public override void OnStart()
        {
            base.OnStart();

            var operation = new CharacterOperation();
            operation.characterId = (int)EEnemyId.第四章_总督矛;
            operation.InitPosition = new SVector3(governorNormal.transform.position);
            // Depth is forced to 0 while x and y follow the governor.
            operation.InitPosition.z = 0;
            operation.direction = governorNormal.currentDirection;
            operation.posture = governorNormal.modelPosture;
            operation.level = governorNormal.level;
            governorSpear = operation.Create(false);
            // Zero scale hides the spear until NextState sets its scale to one.
            governorSpear.transform.localScale = Vector3.zero;
        }

        public override void NextState()
        {
            governorSpear.transform.localScale = Vector3.one;
            governorSpear.SetSequentState(ERoleState.出场);

            // Unity's Destroy takes effect at the end of the frame, so zero scale hides the
            // governor at once. NextState does not call base.NextState.
            governorNormal.transform.localScale = Vector3.zero;
            UnityEngine.Object.Destroy(governorNormal.gameObject);
            UnityEngine.Object.Destroy(GameFacade.GetMapMgr().FoundRole((int)EEnemyId.光蝠).gameObject);
            UnityEngine.Object.Destroy(GameFacade.GetMapMgr().FoundCharacter((int)EDynamicId.射线攻击).gameObject);
        }

        public override void OnMotion()
        {
            roleCharacter.PlayMotion(EMotion.机关机械化1下);
        }
    }
}
