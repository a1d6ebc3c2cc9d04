/*
 * Base for Hardwin's attacks. It keeps the role cast to Hardwin, names states from
 * RoleStateHardwin, and provides RuneExplode for rune attacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class HardwinStateCombat : EnemyStateCombat
    {
        protected Hardwin hardwin;

        public HardwinStateCombat(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            hardwin = (Hardwin)roleCharacter;
        }

        protected override string GetCustomStateName()
        {
            return ((RoleStateHardwin)currentState).ToString();
        }

        /// <summary>
        /// Coroutine that places the effect at runePos, plays clip 296 and waits 0.2 s through
        /// TimerService.WaitWithTimeStop. It then harms every character tagged Enemy, Player or
        /// ResourcePoint inside the explodeRange oval. It does not activate the effect; the caller
        /// does.
        /// </summary>
        protected IEnumerator RuneExplode(GameObject explodeEffect, Vector3 runePos)
        {
            explodeEffect.transform.position = runePos;
            Stars.SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent(296, 1, false, EAudioType.音效, 0);

            yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.2f);

            var hitCharacter = FTGraphic.GetCharactersInOval(runePos, attackData.explodeRange, "Enemy", "Player", "ResourcePoint");
            // Harm is skipped when the oval holds no one.
            if (hitCharacter.Count > 0)
            {
                var attackParam = new AttackParam(attackData.attackBuff, attackData.beAttackedMove);
                hardwin.AttackHarm(hitCharacter, attackParam);
            }
        }
    }
}
