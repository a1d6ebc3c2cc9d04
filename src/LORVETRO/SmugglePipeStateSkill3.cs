/*
 * Runs the pipe smuggler's throw as a shooting skill. The constructor sets the indicator colour,
 * and OnStart shows a red exclamation mark. DropPipe turns a position string into a spawn offset
 * and calls Shooting(0). PropShooting is the override that spawns the cached pipe at the animation
 * root plus that offset, scaled to the character's animation, and throws it toward the current
 * target angle. OnMotion plays skill 5, and ShootingMotion plays skill 3.
 */
using UnityEngine;
using Stars;

namespace LORVETRO
{
    public class SmugglePipeStateSkill3 : EnemyStateShooting
    {
        /// <summary>
        /// Spawn offset relative to the animation transform, set by DropPipe and read by
        /// PropShooting.
        /// </summary>
        private Vector3 animationPos;

        public SmugglePipeStateSkill3(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            indicatorColor = new Color(0.47058824f, 0.2784314f, 0.29411766f, 1f);
        }

        public override void OnStart()
        {
            base.OnStart();
            roleCharacter.ShowExpress(ECharacterExpress.感叹号红);
        }

        public void DropPipe(string posStr)
        {
            // The offset is derived from the string together with the character's directionX.
            animationPos = posStr.TranslatePosString(roleCharacter.directionX);
            // The angle passed here is not used by PropShooting, which aims with GetTargetAngle
            // instead.
            Shooting(0);
        }

        protected override void PropShooting(float shootingAngle)
        {
            EnemySkill enemyAttackData = (EnemySkill)attackData;
            // The harm is taken from the skill data with the thrower as source.
            BeAttackParam beAttackParam = new BeAttackParam(roleCharacter, enemyAttackData.harm, enemyAttackData.beAttackedMove);
            GameObject pipeGo = SingletonMonoBehaviour<GoCacheService>.Instance.Pipe;
            pipeGo.SetActive(true);
            // Pipe size and offset follow the animation's y scale; with scale 0.8 and offset (1,
            // 2, 0) the pipe appears at root + (0.8, 1.6, 0) at scale 0.8.
            float roleScaleY = roleCharacter.roleAnima2D.transform.localScale.y;
            pipeGo.transform.localScale = Vector3.one * roleScaleY;
            pipeGo.transform.position = roleCharacter.roleAnima2D.transform.position + animationPos * roleScaleY;
            // The pipe is thrown with the skill's propSpeed and stayTime.
            pipeGo.transform.GetComponent<PipeProp>().Throw(roleCharacter.GetTargetAngle(), enemyAttackData.propSpeed, enemyAttackData.stayTime, beAttackParam);
        }

        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能5;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能5;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        protected override void ShootingMotion()
        {
            // Only diagonal facings produce an animation.
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能3;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能3;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}
