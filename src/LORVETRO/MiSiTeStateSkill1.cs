/*
 * 米斯蒂's first skill: it turns toward its attack target before the base start logic runs, then
 * plays a skill-1 animation for diagonal facings only.
 */
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 米斯蒂-技能1
    /// </summary>
    public class MiSiTeStateSkill1 : StateCombat
    {
        public MiSiTeStateSkill1(RoleCharacter character,ERoleState roleState)
        {
            Init(character,roleState);
        }

        public override void OnStart()
        {
            // Facing is set before base.OnStart, so the base start logic sees the new direction.
            FaceAttackTarget();
            base.OnStart();
        }

        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            // Straight and sideways facings get no motion.
            switch(roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能1;
                    break;

                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能1;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}
