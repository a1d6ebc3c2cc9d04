/*
 * When OnParam fires, HongLian's skill rate plus any strengthen bonus is turned into an
 * attackValue by CalculateHarm. A coroutine on HongLian then shows an explosion and leaves a
 * DollExplodeRemain area carrying that value at HongLian's position. The area is hidden again
 * after harmTime. The state stops on its next update while the coroutine keeps running.
 */
using System.Collections;
using Stars;
using UnityEngine;

namespace LORVETRO
{
    public class HongLianStateLieHuo : HongLianStateConcurrent
    {
        public HongLianStateLieHuo(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            OnParam = args =>
            {
                //爆炸伤害
                var rate = attackData.attackBuff;
                var skillStrengthen = hongLian.info.skill.GetStrengthen((int)currentState);
                if (skillStrengthen != null)
                {
                    rate += skillStrengthen.GetStrengthenValue1();
                }

                var at = new AttackParam(rate, 0f);
                var bat = hongLian.CalculateHarm(at);
                hongLian.StartCoroutine(FireRemain(bat.attackValue));
                stop = true;
            };
        }

        private IEnumerator FireRemain(int harm)
        {
            // The position is read once, so the area stays where HongLian stood even if HongLian
            // moves.
            var center = hongLian.transform.position;
            var explode = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.AttackLieHuo;
            explode.SetActive(true);
            explode.transform.position = center;
            var remainEffect = Stars.SingletonMonoBehaviour<GoCacheService>.Instance.DollExplodeRemain;
            remainEffect.transform.position = center;
            // Owner and harm are given to the component before the object is activated.
            remainEffect.transform.GetOrAddComponent<DollExplodeRemain>().Init(hongLian, harm);
            remainEffect.SetActive(true);
            // A sorting order 50 below HongLian draws the area beneath the character.
            remainEffect.transform.GetOrAddComponent<ParticleSortingOrder>().sorting = hongLian.roleSortingOrder - 50;
            // Only the remain area is hidden after the wait; the explosion object is not touched
            // here.
            yield return Stars.SingletonMonoBehaviour<TimerService>.Instance.WaitWithTimeStop(attackData.harmTime);
            remainEffect.SetActive(false);
        }
    }
}
