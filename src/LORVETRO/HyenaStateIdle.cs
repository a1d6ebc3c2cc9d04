/*
 * Idle state that adapts to the kneeling posture. While kneeling, the head anchor is lowered by
 * 0.4 units on start and the 斜下闲置_1 motion replaces the default idle. OnStop always resets the
 * head offset to zero.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class HyenaStateIdle : StateIdle
    {
        public HyenaStateIdle(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            if (roleCharacter.modelPosture == EModelPosture.跪姿)
            {
                roleCharacter.OffsetHead(new Vector3(0f, -0.4f, 0f));
            }
        }

        public override void OnStop()
        {
            base.OnStop();
            // The reset runs whatever the posture is, so it is harmless when no offset was
            // applied.
            roleCharacter.OffsetHead(Vector3.zero);
        }


        public override void OnMotion()
        {
            if (roleCharacter.modelPosture == EModelPosture.跪姿)
            {
                roleCharacter.PlayMotion(EMotion.斜下闲置_1);
            }
            else
            {
                base.OnMotion();
            }
        }
    }
}
