/*
 * Sega teammate states for dying, running, swinging and a weak stagger. Each picks a motion from
 * the current direction but handles only the four diagonals. Facing straight up, down, left or
 * right plays nothing, so the previous animation keeps running. The weak state is a sequence state
 * named through RoleStateSega, not a combat state.
 */
using UnityEngine;
namespace LORVETRO
{
    public class TeammateSegaStateDead : StateDead
    {
        public TeammateSegaStateDead( RoleCharacter character, ERoleState roleState )
        : base( character, roleState )
        {
        }

        public override void OnMotion( )
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上死亡;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下死亡;
                    break;
            }

            if (motion != EMotion.None)
            {
                // Death motions play at normal speed.
                roleCharacter.PlayMotion(motion, 1);
            }
        }
    }

    public class TeammateSegaStateRunning : StateRunning
    {
        public TeammateSegaStateRunning( RoleCharacter character, ERoleState roleState )
        : base( character, roleState )
        {
        }

        public override void OnMotion( )
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上奔跑;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下奔跑;
                    break;
            }

            if (motion != EMotion.None)
            {
                // The run motion is chosen per diagonal only.
                roleCharacter.PlayMotion(motion, 1);
            }
        }
    }

    /// <summary>
    /// Takes its behavior from TeammateSegaStateCombat and only chooses the swing motion.
    /// </summary>
    public class TeammateSegaStateSwing : TeammateSegaStateCombat
    {
        public TeammateSegaStateSwing( RoleCharacter character, ERoleState roleState )
        : base( character, roleState )
        {
        }

        public override void OnMotion( )
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    // Swing uses skill 2 motions.
                    motion = EMotion.斜上技能2;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能2;
                    break;
            }

            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion, 1);
            }
        }
    }

    //希格虚弱状态
    public class TeammateSegaStateWeak : StateSequent
    {
        /// <summary>
        /// Weak stagger state, built as a plain sequence state rather than a combat state.
        /// </summary>
        public TeammateSegaStateWeak( RoleCharacter character, ERoleState roleState )
        {
            // Calls Init directly instead of chaining to a base constructor, as SidStateEnergy
            // does.
            Init(character, roleState);
        }

        protected override string GetCustomStateName( )
        {
            // Casts the state value to RoleStateSega for its name.
            return ( (RoleStateSega)currentState ).ToString();
        }

        public override void OnMotion( )
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上动摇;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下动摇;
                    break;
            }

            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion, 1);
            }
        }
    }
}
