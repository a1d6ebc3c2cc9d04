/*
 * Combat state in which FuYe does not strike itself but sends out its knife. Unless time is
 * stopped, it first turns toward the attack target. It then plays the 技能1 clip for the current
 * direction, and on the hit frame it fills a FuYeKnifeInfo and hands it to the knife's FuYeKnife1
 * state. The skill comes from shiLing.normalSkill while shiLing.isSeparation is set, and from the
 * base class otherwise.
 */
using UnityEngine;

namespace LORVETRO
{
    public class FuYeStateAttack : ShiLingStateCombat
    {
        /// <summary>
        /// The constructor downcasts the character to FuYe, so it throws InvalidCastException for
        /// any other RoleCharacter.
        /// </summary>
        FuYe fuYe;

        public FuYeStateAttack(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            fuYe = (FuYe)character;
        }

        protected override void SetAttackData()
        {
            // While separated, base.SetAttackData is skipped entirely and the skill is taken
            // straight from normalSkill.
            if (shiLing.isSeparation)
            {
                attackData = shiLing.normalSkill;
                initAttackData = true;
            }
            else
            {
                base.SetAttackData();
            }
        }

        public override void OnStart()
        {
            // During FTConfig.stopTimeFlag the facing is left as it is; when turning does happen,
            // it happens before base.OnStart runs.
            if (!FTConfig.stopTimeFlag)
            {
                FaceAttackTarget();
            }
            base.OnStart();

            roleCharacter.HeadWord(EHeadWord.嗖);
        }

        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            // Each diagonal pair shares one clip, as do 向左 and 向右; a direction not listed leaves
            // motion at None, and nothing is played.
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能1;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能1;
                    break;
                case EDirection.向上:
                    motion = EMotion.正上技能1;
                    break;
                case EDirection.向下:
                    motion = EMotion.正下技能1;
                    break;
                case EDirection.向左:
                case EDirection.向右:
                    motion = EMotion.左右技能1;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        public override bool HandleHit()
        {
            FuYeKnifeInfo fuYeKnifeInfo = fuYe.GetKnife();
            fuYeKnifeInfo.shootingAngle = attackAngle;
            // The default angle is the state's attackAngle. When an ATKTarget exists, it is
            // replaced by the angle from the knife's current position to the target's center, so
            // the knife aims from where it is and not from FuYe.
            if (fuYe.ATKTarget != null)
            {
                fuYeKnifeInfo.shootingAngle = FTGraphic.LineToStartXAngle(fuYe.FuYeKnife.transform.position, fuYe.ATKTarget.GetCenterPos());
            }
            // The cast throws if attackData is not a PlayerSkill.
            fuYeKnifeInfo.skillData = (PlayerSkill)attackData;
            fuYe.FuYeKnife.SetSequentState(ERoleState.FuYeKnife1, fuYeKnifeInfo);
            return false;
        }
    }
}
