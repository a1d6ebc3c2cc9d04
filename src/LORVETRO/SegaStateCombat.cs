/*
 * Shared base for Sega's combat states: it keeps the character typed as Sega in sega and names the
 * current state via RoleStateSega.
 */
using UnityEngine;

namespace LORVETRO
{
    public class SegaStateCombat : EnemyStateCombat
    {
        protected Sega sega;

        public SegaStateCombat(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            // The cast throws InvalidCastException if the character is not a Sega.
            sega = (Sega)roleCharacter;
        }

        protected override string GetCustomStateName()
        {
            RoleStateSega stateSega = (RoleStateSega)currentState;
            return stateSega.ToString();
        }
    }
}
