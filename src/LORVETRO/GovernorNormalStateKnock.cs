/*
 * Makes the governor knock several times in one activation. Each HandleHit shows the knock effect
 * at the governor. The first four calls also apply EBuff.减速 to every player inside the
 * attackRangeA oval and switch the map motion, returning false. The fifth call defers to
 * base.HandleHit, and OnStop marks the governor's combat round as finished.
 */
using UnityEngine;

namespace LORVETRO
{
    public class GovernorNormalStateKnock : GovernorNormalStateCombat
    {
        /// <summary>
        /// Knocks done in this activation; reset to 0 in OnStart.
        /// </summary>
        private int knockCount;

        public GovernorNormalStateKnock(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override bool HandleHit()
        {
            var mapLegend = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.GovernorKnock;
            mapLegend.transform.position = governor.transform.position;
            mapLegend.SetActive(true);

            // Calls made with knockCount from 0 to 3 take the else branch, so base.HandleHit runs
            // on the fifth call. The effect is still shown on that call.
            if (knockCount == 4)
            {
                return base.HandleHit();
            }
            else
            {
                var characterList = FTGraphic.GetCharactersInOval(governor.transform.position, attackData.attackRangeA, "Player");
                foreach (var character in characterList)
                {
                    ((Player)character).AddBuff(EBuff.减速, governor);
                }

                knockCount++;
                governor.ChangeMapMotion();
                return false;
            }
        }

        public override void OnStart()
        {
            base.OnStart();
            knockCount = 0;
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(552, 1, false, EAudioType.音效, 0);
        }

        public override void OnStop()
        {
            base.OnStop();
            // Set after the base stop logic has run.
            governor.finishCombatRound = true;
        }

        public override void OnMotion()
        {
            var motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能7;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能7;
                    break;
            }

            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}
