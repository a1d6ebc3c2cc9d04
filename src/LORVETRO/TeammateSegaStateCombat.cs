/*
 * Shared base for Sega's combat states. It caches the TeammateSega, turns to the attack target
 * before the base start, and names states with RoleStateSega.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 光盾-状态
    /// </summary>
    public class TeammateSegaStateCombat : StateCombat
    {
        protected TeammateSega sega;

        public TeammateSegaStateCombat(RoleCharacter character,ERoleState roleState)
        {
            Init(character,roleState);
            sega = (TeammateSega)character;
        }

         
        public override void OnStart()
        {
            // Runs before base.OnStart so the base start sees the new facing.
            FaceAttackTarget();
            base.OnStart();
        }

        protected override string GetCustomStateName()
        {
            return ((RoleStateSega) currentState).ToString() ?? "";
        }
    }
}
