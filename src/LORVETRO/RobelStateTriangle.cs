/*
 * Runs Robel's triangle-shaped area attack. OnStart chooses a set of effect scales and a sound
 * based on robel.allowAttackPeriod2, then starts the ShowRange coroutine on robel. ShowRange
 * waits, computes the harm once, shows a cached attack object for each scale in turn at Robel's
 * position, and finally returns Robel to idle. OnMotion only picks the diagonal skill-3 animation
 * for the current facing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Stars;

namespace LORVETRO
{
    public class RobelStateTriangle : RobelStateCombat
    {
        private Vector3 effectPos;
        /// <summary>
        /// Ring scales for one use of the attack, filled by OnStart and read in order by ShowRange;
        /// each entry produces one burst.
        /// </summary>
        private List<float> effectScaleList = new List<float>();

        public RobelStateTriangle(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            // Cleared on every start so scales from an earlier use do not add extra bursts.
            effectScaleList.Clear();
            if (robel.allowAttackPeriod2)
            {
                // Period-two variant: four bursts shrinking from 4.5 to 1.5, so ShowRange lasts
                // 0.5 + 3 × 0.3 + 0.5 = 1.9 s of time-stop-aware waiting.
                effectScaleList.Add(4.5f);
                effectScaleList.Add(3.5f);
                effectScaleList.Add(2.5f);
                effectScaleList.Add(1.5f);
                SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent((uint)EAudioId.Robert_W2_3, 1, false, EAudioType.音效);
            }
            else
            {
                // Any other case uses two bursts (3 then 1.5), so ShowRange lasts 0.5 + 0.3 + 0.5
                // = 1.3 s.
                effectScaleList.Add(3f);
                effectScaleList.Add(1.5f);
                SingletonNewFirst<AudioSystem>.Get().PlayClipByVolumePercent((uint)EAudioId.Robert_W1_3, 1, false, EAudioType.音效);
            }
            // The coroutine is hosted on robel's MonoBehaviour; the state object itself cannot run
            // coroutines.
            robel.StartCoroutine(ShowRange());
        }

        public override void OnMotion()
        {
            // Only the four diagonal facings map to an animation; any other direction leaves None
            // and nothing is played.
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

        private IEnumerator ShowRange()
        {
            // Fixed before the first wait: 0 when Robel faces 下右, otherwise 180, which turns every
            // burst around the z axis.
            int rangeAngle = robel.currentPosDirection == EDirection.下右 ? 0 : 180;
            yield return SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.5f);
            // 范围攻击
            AttackParam attackParam = new AttackParam(attackData.attackBuff, attackData.beAttackedMove);
            // Harm is calculated once and the same BeAttackParam is passed to every burst.
            BeAttackParam beAttackParam = robel.CalculateHarm(attackParam);
            for (int i = 0; i < effectScaleList.Count; i++)
            {
                // The first burst appears immediately after the opening wait, and each later burst
                // follows 0.3 s after the previous one.
                if (i > 0)
                {
                    yield return SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.3f);
                }
                GameObject attackGo = SingletonMonoBehaviour<GoCacheService>.Instance.TriangleAttack;
                attackGo.SetActive(true);
                attackGo.transform.position = robel.transform.position;
                attackGo.transform.localScale = Vector3.one * effectScaleList[i];
                attackGo.transform.localEulerAngles = new Vector3(0, 0, rangeAngle);
                // 特效
                attackGo.transform.GetOrAddComponent<RangeAttack>().Init(beAttackParam);
            }
            yield return SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.5f);
            // The state ends only here, 0.5 s after the last burst.
            Idle();
        }
    }
}
