/*
 * Idle state for the golden snitch: it plays 正下闲置 and keeps that animation frozen while the global
 * stop-time flag is set.
 */
using UnityEngine;

namespace LORVETRO
{
    public class GoldenSnitchStateIdle : StateIdle
    {
        public GoldenSnitchStateIdle(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnMotion()
        {
            var motion = EMotion.正下闲置;
            roleCharacter.PlayMotion(motion);
        }

        public override void MyUpdate()
        {
            base.MyUpdate();
            // The IsPause checks make pause and resume fire once per change of the flag rather
            // than on every frame.
            if (FTConfig.stopTimeFlag)
            {
                if (!roleCharacter.roleAnima2D.IsPause())
                {
                    roleCharacter.roleAnima2D.PauseMotion();
                }
            }
            else
            {
                if (roleCharacter.roleAnima2D.IsPause())
                {
                    roleCharacter.roleAnima2D.ResumeMotion();
                }
            }
        }
    }
}
