/*
 * Dash states for the AntelopeBoy enemy. AntelopeBoyStateCombat receives a destination through
 * OnParam. When combat is enabled, it starts the base IEDash coroutine with a velocity that
 * reaches that point in a straight line at dashSpeed. The two skill subclasses only add a start
 * sound and choose diagonal motions: skill 1 plays 技能1 for the state, skill 2 plays 技能3, and both
 * use 技能2 while dashing.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class AntelopeBoyStateCombat : StateDashAttack
    {
        protected AntelopeBoy antelope;
        /// <summary>
        /// Stays at the world origin until OnParam supplies a point, so OnParam must be called
        /// before EnableCombat(true).
        /// </summary>
        protected Vector3 targetPos = Vector3.zero;

        public AntelopeBoyStateCombat(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            antelope = (AntelopeBoy)roleCharacter;
            OnParam = args =>
            {
                // args[0] must be a boxed Vector3, or the unbox cast throws.
                targetPos = (Vector3)args[0];
            };
        }

        public override void EnableCombat(bool flag)
        {
            // time = distance / speed and direction = offset / time, so direction is a velocity of
            // magnitude dashSpeed. For example, a 15-unit offset at dashSpeed 30 gives time 0.5
            // and a direction equal to twice the offset. targetPos must differ from the current
            // position, because time is the divisor.
            if (flag)
            {
                var source = roleCharacter.transform.position;
                var time = Vector3.Distance(source, targetPos) / dashSpeed;
                var direction = (targetPos - source) / time;
                roleCharacter.StartCoroutine(IEDash(direction, time));
            }
        }
    }

    public class AntelopeBoyStateSkill1 : AntelopeBoyStateCombat
    {
        public AntelopeBoyStateSkill1(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            // base.OnStart runs first, and the sound plays after it.
            base.OnStart();
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(587);
        }
        
        /// <summary>
        /// Chooses 技能1 for the state and leaves DashAttackMotion to switch to 技能2 during the dash.
        /// Non-diagonal directions play nothing.
        /// </summary>
        public override void OnMotion()
        {
            EMotion action = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    action = EMotion.斜上技能1;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    action = EMotion.斜下技能1;
                    break;
            }

            if (action != EMotion.None)
                roleCharacter.PlayMotion(action, 1f);
        }

        protected override void DashAttackMotion()
        {
            EMotion action = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    action = EMotion.斜上技能2;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    action = EMotion.斜下技能2;
                    break;
            }

            if (action != EMotion.None)
                roleCharacter.PlayMotion(action, 1f);
        }
    }


    public class AntelopeBoyStateSkill2 : AntelopeBoyStateCombat
    {
        public AntelopeBoyStateSkill2(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            // Same flow as skill 1, with a different clip id.
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(588);
        }

        /// <summary>
        /// Differs from skill 1 only in using 技能3 here; the dash clip is the same 技能2.
        /// </summary>
        public override void OnMotion()
        {
            EMotion action = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    action = EMotion.斜上技能3;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    action = EMotion.斜下技能3;
                    break;
            }

            if (action != EMotion.None)
                roleCharacter.PlayMotion(action, 1f);
        }

        protected override void DashAttackMotion()
        {
            EMotion action = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    action = EMotion.斜上技能2;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    action = EMotion.斜下技能2;
                    break;
            }

            if (action != EMotion.None)
                roleCharacter.PlayMotion(action, 1f);
        }
    }
}
