/*
 * Throws a blue rune at Hardwin's target and, once it lands, runs an explosion followed by a
 * lingering ice field. HandleHit stores the landing point in runePos and hands RuneDown to the
 * rune as its callback. RuneDown starts IERuneDown on Hardwin, which reuses the base class's
 * RuneExplode and waits a further 0.3 s. It then applies EBuff.瘸腿 to players inside hitRange on
 * every unpaused frame until attackData.harmTime of unpaused time has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Color = UnityEngine.Color;

namespace LORVETRO
{
    public class HardwinStateBlue : HardwinStateCombat
    {
        /// <summary>
        /// Cleared in OnStart. During the ice field, only entries whose stored time is under 0.5 s
        /// old are carried into a new dictionary.
        /// </summary>
        private Dictionary<int, float> hitDic = new();

        /// <summary>
        /// Landing point shared between HandleHit and the coroutine. The coroutine reads it again
        /// after each wait and on every frame.
        /// </summary>
        private Vector3 runePos;

        public HardwinStateBlue(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            hitDic.Clear();
        }

        public override bool HandleHit()
        {
            var rune = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.RuneThrow;
            rune.SetActive(true);
            // The rune starts from the assistant position on Hardwin's model.
            rune.transform.position = hardwin.roleAnima2D.GetAssistantPosition();
            runePos = hardwin.GetTargetPos().Value;
            rune.transform.GetOrAddComponent<RuneThrow>().Throw(ERuneType.蓝符石, runePos, RuneDown);
            return false;
        }

        private void RuneDown()
        {
            hardwin.StartCoroutine(IERuneDown());
        }

        private IEnumerator IERuneDown()
        {
            var runeFlySprite = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.ExplodeRuneBlue;
            runeFlySprite.SetActive(true);
            yield return RuneExplode(runeFlySprite, runePos);

            // The ice field starts 0.3 s after the explosion's own 0.2 s delay, both waits going
            // through TimerService.WaitWithTimeStop.
            yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(0.3f);

            var hitRadius = attackData.hitRange;
            var iceEffect = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.DollSnowStorm;
            iceEffect.transform.position = runePos;
            iceEffect.SetActive(true);

            var iceTimeCount = 0f;
            var harmTimeCount = 0f;

            while (iceTimeCount < attackData.harmTime)
            {
                // Stops the field early once Hardwin has been destroyed, which Unity's object
                // truth test reports as false. The effect is still hidden after the loop.
                if (!hardwin)
                    break;

                yield return null;

                // Frames with FTConfig.stopTimeFlag set neither advance the timer nor apply buffs,
                // so the field lasts harmTime of unpaused time.
                if (!FTConfig.stopTimeFlag)
                {
                    iceTimeCount += Time.deltaTime;
                    harmTimeCount += Time.deltaTime;

                    var pointDic = FTGraphic.GetRolesInOval(runePos, hitRadius, "Player");
                    if (pointDic.Count > 0)
                    {
                        var now = Time.time;

                        Dictionary<int, float> newHitDic = null;
                        foreach (var kv in hitDic)
                        {
                            if (now - kv.Value < 0.5f)
                            {
                                newHitDic ??= new Dictionary<int, float>();

                                newHitDic.Add(kv.Key, kv.Value);
                            }
                        }

                        if (newHitDic != null)
                        {
                            hitDic = newHitDic;
                        }

                        // The buff is added again on every unpaused frame that a player stays
                        // inside the oval.
                        foreach (RoleCharacter roleCharacter in pointDic)
                        {
                            ((Player)roleCharacter).AddBuff(EBuff.瘸腿, hardwin);
                        }
                    }
                }
            }

            iceEffect.SetActive(false);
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
    }
}
