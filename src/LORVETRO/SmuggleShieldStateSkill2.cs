/*
 * Runs the shield smuggler's ground slam. OnStart adds a sound, and HandleHit shows a ground-shock
 * particle effect under the model sized to the attack range before the base hit logic runs.
 * HandleHarm then stuns every hit player after the base harm. A player already in 被攻击 has its
 * pending next state redirected to 眩晕, and any other player is put into 眩晕 directly for harmTime.
 */
using System.Collections.Generic;
using UnityEngine;
using Stars;

namespace LORVETRO
{
    public class SmuggleShieldStateSkill2 : EnemyStateSkill2
    {
        public SmuggleShieldStateSkill2(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent((uint)EAudioId.SmuggleShield_55, 1, false, EAudioType.音效);
        }

        public override bool HandleHit()
        {
            // 震地特效
            GameObject hitGo = SingletonMonoBehaviour<GoCacheService>.Instance.AttackShieldGround;
            hitGo.SetActive(true);
            // Sorted 49 orders below the character so the effect renders beneath it.
            hitGo.GetComponent<ParticleSystemRenderer>().sortingOrder = roleCharacter.roleSortingOrder - 49;
            hitGo.transform.position = roleCharacter.modelBottom.position;
            // Effect size scales with range; an attackRangeA of 2.8 gives a particle size of 2.
            float hitScale = attackData.attackRangeA / 1.4f;
            hitGo.transform.GetOrAddComponent<ParticleSize>().Init(hitScale);
            return base.HandleHit();
        }

        protected override void HandleHarm(List<Character> hitTargetList)
        {
            base.HandleHarm(hitTargetList);
            for (int i = 0; i < hitTargetList.Count; i++)
            {
                // Only player characters are stunned; other hit characters take just the base
                // harm.
                if (hitTargetList[i].CharacterId.IsPlayer())
                {
                    RoleCharacter roleCharacter = (RoleCharacter)hitTargetList[i];
                    // An in-progress hit reaction is not interrupted; 眩晕 is queued as its next
                    // state instead.
                    if (roleCharacter.sequentState == ERoleState.被攻击)
                    {
                        ((StateBeAttack)roleCharacter.sequentStateHandler).nextState = ERoleState.眩晕;
                    }
                    else
                    {
                        roleCharacter.SetSequentState(ERoleState.眩晕, attackData.harmTime);
                    }
                }
            }
        }
    }
}
