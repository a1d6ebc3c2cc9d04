/*
 * Charge state for the sword-man's big attack. HandleCharge starts a coroutine that resets the
 * sword-man's accumulated charge-harm counter and waits the skill's charge time through the
 * time-stop-aware timer. It then picks the next state: the hit state with the hero as attacker if
 * the counter reached the skill's threshold, otherwise 影士大招变身攻击. OnStop stops the coroutine, so
 * leaving the state early means no follow-up is chosen.
 */
using System.Collections;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 影剑士蓄力大招
    /// </summary>
    public class SwordmanStateChargeDaZhao : SwordmanStateCombat
    {
        /// <summary>
        /// Handle of the running charge coroutine; it is null when none has been started or after
        /// OnStop cleared it.
        /// </summary>
        private Coroutine chargeCoroutine;

        public SwordmanStateChargeDaZhao(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        public override void OnStart()
        {
            base.OnStart();
            GameFacade.GetDialogueMgr().HitMurmurCondition(EMurmurOpenType.雇佣剑客进入大招蓄力);
        }

        // 动作控制
        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能2_4;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能2_4;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        public override void OnStop()
        {
            base.OnStop();
            if (chargeCoroutine != null)
            {
                roleCharacter.StopCoroutine(chargeCoroutine);
                chargeCoroutine = null;
            }
        }

        /// <summary>
        /// The coroutine runs on the character's MonoBehaviour. A second call starts another
        /// coroutine and keeps only the newest handle for OnStop.
        /// </summary>
        public void HandleCharge()
        {
            chargeCoroutine = roleCharacter.StartCoroutine(IECharge());
        }

        /// <summary>
        /// 处理蓄力时间
        /// </summary>
        /// <returns></returns>
        IEnumerator IECharge()
        {
            SwordMan thisRole = (SwordMan)roleCharacter;
            // Reset before waiting, so only harm counted during this charge decides the outcome.
            thisRole.harmCumulativeInChargeState = 0;
            EnemySkill skillData = (EnemySkill)attackData;
            yield return  TimerService.Instance.WaitWithTimeStop(skillData.chargeTime);
            // Example: with a threshold of 100, an accumulated 120 leads to the hit state, while
            // 80 leads to the transformation attack.
            if (thisRole.harmCumulativeInChargeState >= skillData.harmCumulative)
            {
                Hero hero = PlayerService.Instance.Hero;
                // A zero-harm hit attributed to the hero, with the direction computed relative to
                // the hero.
                BeAttackParam beAttackedParam = new BeAttackParam(hero, 0f, roleCharacter.GetBeAttackedDirection(hero), true);
                roleCharacter.SetSequentState(ERoleState.被攻击, beAttackedParam);
            }
            else
            {
                roleCharacter.SetSequentState(ERoleState.影士大招变身攻击);
            }
        }
    }
}
