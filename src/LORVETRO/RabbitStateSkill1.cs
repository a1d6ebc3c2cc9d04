/*
 * Rabbit skill 1 built on StateDashAttack. When combat is enabled it calls DashToTargetFront and
 * plays a sound. OnMotion plays the 技能1 motion and DashAttackMotion plays the 技能2 motion, each
 * chosen by up or down facing.
 */
using UnityEngine;
namespace LORVETRO
{
    public class RabbitStateSkill1 : StateDashAttack
    {
        public RabbitStateSkill1(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        /// <summary>
        /// The base EnableCombat is never called for either value, so passing false changes nothing
        /// here.
        /// </summary>
        public override void EnableCombat(bool flag)
        {
            // 技能不用显示碰撞盒，但是依然有碰撞属性
            if (flag)
            {
                DashToTargetFront();
                Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(543u, 1f, false, EAudioType.音效);
            }
        }

        public override void OnMotion()
        {
            // 播放表现动作
            EMotion motion = EMotion.None;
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
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
        /// <summary>
        /// Overrides the dash attack motion with 斜上技能2 or 斜下技能2; other directions play nothing.
        /// </summary>
        protected override void DashAttackMotion()
        {
            // 播放表现动作
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能2;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能2;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}
