/*
 * Runs a skill that ends on a timer instead of through the usual state chain. NextState does not
 * call base.NextState: it switches to the stay motion, enables combat and gives every player from
 * PlayerService the EBuff.瘸腿 buff. OnSkill then sends the governor to Idle once skillTimeCount
 * passes attackData.stayTime. OnStart adds sound clip 553.
 */
using UnityEngine;

namespace LORVETRO
{
    public class GovernorNormalStateWeiYa : GovernorNormalStateCombat
    {
        public GovernorNormalStateWeiYa(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(553, 1, false, EAudioType.音效, 0);
        }

        public override void NextState()
        {
            // StayMotion reads currentDirection at this moment to choose EMotion.斜上技能2 or 斜下技能2.
            StayMotion();
            EnableCombat();
            // The buff goes to every player that GetAllPlayer returns, with no range check.
            var players = Stars.SingletonMonoBehaviour<PlayerService>.Instance.GetAllPlayer();
            foreach (var player in players)
            {
                player.AddBuff(EBuff.瘸腿, governor);
            }
        }

        public override void OnMotion()
        {
            var motion = EMotion.None;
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

        private void StayMotion()
        {
            var motion = EMotion.None;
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

        public override void OnSkill()
        {
            base.OnSkill();

            // Checked after base.OnSkill with a strict comparison. With a stayTime of 2, Idle is
            // called on the first update where the count exceeds 2 s.
            if (skillTimeCount > attackData.stayTime)
            {
                Idle();
            }
        }
    }
}
