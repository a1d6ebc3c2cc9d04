/*
 * Idle state for the mechanical puppet. In the kneeling posture it lowers the head by 0.4 and uses
 * the kneeling idle animations for diagonal facings. Otherwise it uses the base idle.
 */
namespace LORVETRO
{
    using UnityEngine;

    /// <summary>
    /// 机关傀儡-idle状态
    /// </summary>
    public class RobelStateIdle: StateIdle
    {
        public RobelStateIdle(RoleCharacter character,ERoleState roleState):base(character,roleState)
        {
            
        }

        public override void OnStart()
        {
            base.OnStart();
            if(roleCharacter.modelPosture == EModelPosture.跪姿)
            {
                roleCharacter.OffsetHead(new Vector3(0,-0.4f,0));
            }
        }

        public override void OnStop()
        {
            base.OnStop();
            // The head offset is cleared on every stop, whichever posture was used.
            roleCharacter.OffsetHead(Vector3.zero);
        }

        public override void OnMotion()
        {
            // While kneeling, only diagonal facings get a motion; straight facings play nothing.
            if(roleCharacter.modelPosture == EModelPosture.跪姿)
            {
                EMotion motion = EMotion.None;
                switch (roleCharacter.currentDirection)
                {
                    case EDirection.上左:
                    case EDirection.上右:
                        motion = EMotion.机关兽跪姿斜上待机;
                        break;

                    case EDirection.下左:
                    case EDirection.下右:
                        motion = EMotion.机关兽跪姿斜下待机;
                        break;
                }
                if (motion != EMotion.None)
                {
                    roleCharacter.PlayMotion(motion);
                }
            }
            else
            {
                base.OnMotion();
            }
        }
    }
}
