/*
 * Lunges through the hero. On start it aims at a point 0.6 units beyond the hero, on the side away
 * from the character, and computes a velocity that covers the distance in two frames' time. The
 * collider is a trigger while the state runs. OnMotion plays the skill motion and enables combat.
 * OnSkill moves the character until skillTimeCount passes moveTime, then idles.
 */
using UnityEngine;

namespace LORVETRO
{
    public class ToriStateHLGuiChao : ShiLingStateCombat
    {
        private Vector3 angleMove;
        /// <summary>
        /// Two frames at FrameRate; at 30 this is about 0.067 s.
        /// </summary>
        private float moveTime = 2f / FTConfig.FrameRate;
        public ToriStateHLGuiChao(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {

        }
        public override void OnStart()
        {
            base.OnStart();

            roleCharacter.HeadWord(EHeadWord.嗵);

            // Making the collider a trigger lets the character pass through bodies; OnStop
            // restores it.
            roleCharacter.gameObject.GetComponent<Collider2D>().isTrigger = true;

            Vector3 oldPos = roleCharacter.transform.position;
            Vector3 heroPos = Stars.SingletonMonoBehaviour<PlayerService>.Instance.Hero.transform.position;
            Vector3 offset = (oldPos - heroPos).normalized;
            // With the character at (3,0) and the hero at (0,0), offset is (1,0), so the target is
            // (-0.6,0), past the hero.
            Vector3 newPos = (heroPos - offset * 0.6f);
            angleMove = (newPos - oldPos) / moveTime;
        }
        public override void OnStop()
        {
            base.OnStop();

            roleCharacter.gameObject.GetComponent<Collider2D>().isTrigger = false;
        }

        public override void OnMotion()
        {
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

            EnableCombat();
        }

        public override void OnSkill()
        {
            base.OnSkill();
            if (skillTimeCount <= moveTime)
            {
                // Total travel follows the frame times, so it can differ slightly from the planned
                // displacement.
                Vector3 newPos = roleCharacter.transform.position + angleMove * Time.deltaTime;
                roleCharacter.transform.position = newPos;
            }
            else
            {
                this.Idle();
            }
        }
    }
}
