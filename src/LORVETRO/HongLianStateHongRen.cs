/*
 * Adds blood buff from HongLian to a list of hit characters when OnParam fires. The skill rate
 * plus any strengthen bonus goes through CalculateHarm, and the resulting attackValue is passed to
 * AddBloodBuff with number stacks. If the hit is flagged 破绽, a coroutine on HongLian plays an
 * effect, applies the same buff a second time 0.1 s later and shows 破绽 as HUD text. The state
 * flags itself to stop at once, while the coroutine, which runs on the character, finishes
 * afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class HongLianStateHongRen : HongLianStateConcurrent
    {
        public HongLianStateHongRen(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            OnParam = args =>
            {
                var rate = attackData.attackBuff;
                var skillStrengthen = hongLian.info.skill.GetStrengthen((int)currentState);
                if (skillStrengthen != null)
                {
                    rate += skillStrengthen.GetStrengthenValue1();
                }

                // The second AttackParam slot, which other states fill with beAttackedMove, is 0
                // here.
                var at = new AttackParam(rate, 0f);
                var bat = hongLian.CalculateHarm(at);
                // args[0] must be a List<Character>, and args[1] must be a boxed bool.
                var hitTargetList = (List<Character>)args[0];
                hongLian.AddBloodBuff(hitTargetList, bat.attackValue, attackData.number);
                //是否是破绽
                var poZhan = (bool)args[1];
                if (poZhan)
                {
                    hongLian.StartCoroutine(PoZhan(hitTargetList, bat.attackValue, attackData.number));
                }

                stop = true;
            };
        }

        private IEnumerator PoZhan(List<Character> hitTargetList, int harm, int stackCount)
        {
            var target = roleCharacter;
            var effect = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.AttackPoZhan;
            effect.SetActive(true);
            effect.transform.localScale = Vector3.one * 0.297f;
            effect.transform.position = target.transform.position + new Vector3(0f, 0.6f, 0f);
            // WaitForSeconds uses scaled game time, unlike the TimerService waits in the other
            // states.
            yield return new WaitForSeconds(0.1f);
            hongLian.AddBloodBuff(hitTargetList, harm, stackCount);
            //显示破绽
            GameFacade.GetDialogueMgr().HudText(hongLian.roleAnima2D.transform, RoleStateHongLian.破绽.ToString(),
                FTGraphic.GetColor((int)currentState));
        }
    }
}
