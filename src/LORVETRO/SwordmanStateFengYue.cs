/*
 * Sword-man 风月 attack state. On start it faces the attack target, plays a sound and creates the
 * attack indicator. Each time the motion starts, it shows the indicator using the attack's range
 * A. On the hit event it activates the 风月 child effect before the base hit handling.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 影剑士风月状态
    /// </summary>
    public class SwordmanStateFengYue : SwordmanStateCombat
    {
        private string effectAnimation;
        public SwordmanStateFengYue(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }
        public override bool HandleHit()
        {
            // The child is looked up by name on each hit, and .gameObject is read at once, so the
            // 风月 node must exist.
            GameObject go = roleCharacter.roleAnima2D.gameObject.FindChildNode("风月").gameObject;
            go.SetActive(true);
            return base.HandleHit();
        }

        public override void OnStart()
        {
            FaceAttackTarget();
            base.OnStart();
            AudioSystem.Get().PlayClipByVolumePercent(595u, 1.0f);
            // The indicator is created here and shown in OnMotion, so creation comes before
            // display.
            CreateAttackIndicator();
        }

        // 动作控制
        public override void OnMotion()
        {            
            // The indicator is shown before the motion is chosen; that happens even when no
            // diagonal direction matches.
            ShowAttackIndicator(attackData.attackRangeA);
            // 动作控制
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
