/*
 * Extends the pipe smuggler's first skill with a stun chance. After the base harm, each hit role
 * that is not invincible and is already in 被攻击 may have its hit state's next state redirected to
 * 眩晕.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class SmugglePipeStateSkill1 : EnemyStateSkill1
    {
        public SmugglePipeStateSkill1(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        protected override void HandleHarm(List<Character> hitTargetList)
        {
            // The stun check runs after base.HandleHarm, so it sees each target's state as the
            // base harm left it.
            base.HandleHarm(hitTargetList);
            for (int i = 0; i < hitTargetList.Count; i++)
            {
                if (hitTargetList[i].CharacterId.IsRole())
                {
                    RoleCharacter roleCharacter = (RoleCharacter)hitTargetList[i];
                    // Rolls per eligible target; an attackProbability of 0.3 stuns about 30% of
                    // them, and 0 never does.
                    if (!roleCharacter.CheckInvicible() && roleCharacter.sequentState == ERoleState.被攻击 && Random.Range(0f, 1f) < attackData.attackProbability)
                    {
                        ((StateBeAttack)roleCharacter.sequentStateHandler).nextState = ERoleState.眩晕;
                    }
                }
            }
        }
    }
}
