/*
 * Iaido charge state for the sword-man. HandleCharge starts a coroutine that waits a random charge
 * time between the skill's minimum and maximum. It then chooses the follow-up by attack phase. In
 * phase one it goes to 影士召剑 when the target is beyond attack range and to 影士剑雨 otherwise. In phase
 * two it goes to 影士地爆天星. OnStop stops the coroutine, so an interrupted charge picks no follow-up.
 */
using Stars;
using System.Collections;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 影剑士蓄力居合
    /// </summary>
    public class SwordmanStateChargeJuHe : SwordmanStateCombat
    {
        /// <summary>
        /// Handle of the running charge coroutine; it is null when none is running or after OnStop.
        /// </summary>
        private Coroutine chargeCoroutine;

        public SwordmanStateChargeJuHe(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
        }

        // 动作控制
        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能2_3;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能2_3;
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


        public void HandleCharge()
        {
            chargeCoroutine = roleCharacter.StartCoroutine(IECharge());
        }

        /// <summary>
        ///  处理蓄力时间
        /// </summary>
        /// <returns></returns>
        IEnumerator IECharge()
        {
            EnemySkill skillData = (EnemySkill)attackData;
            // Times are scaled to hundredths so the integer Random.Range can be used. Its upper
            // bound is exclusive: a minimum of 1.5 s and a maximum of 2.0 s give 150 to 149+50,
            // that is 1.50 to 1.99 s. Equal bounds return the minimum.
            int ratio = 100;
            int min = Mathf.RoundToInt(skillData.chargeTimeMin * ratio);
            int max = Mathf.RoundToInt(skillData.chargeTimeMax * ratio);
            float chargeTime = Random.Range(min, max) * 1f / ratio;
            roleCharacter.LogDebug($"居合蓄力时间：{chargeTime}秒");
            yield return  TimerService.Instance.WaitWithTimeStop(chargeTime);
            switch (((SwordMan)roleCharacter).attackPeriod)
            {
                case EAttackPeriod.第一阶段:
                    Vector3? targetPos = roleCharacter.GetTargetPos();
                    // With no target position in phase one, no next state is set.
                    if (targetPos != null)
                    {
                        Vector3 myPos = roleCharacter.transform.position;
                        Vector3 toPos = targetPos.Value;
                        float distance = Vector3.Distance(myPos, toPos);
                        // Distance is measured from the transform position to the target position
                        // and compared with the AI policy's attack range; exactly at range counts
                        // as near.
                        if (distance > roleCharacter.aiPolicy.attackRange)
                        {
                            roleCharacter.SetSequentState(ERoleState.影士召剑);
                        }
                        else
                        {
                            roleCharacter.SetSequentState(ERoleState.影士剑雨);
                        }
                    }
                    break;
                // Any phase other than these two sets no next state.
                case EAttackPeriod.第二阶段:
                    roleCharacter.SetSequentState(ERoleState.影士地爆天星);
                    break;
            }
        }


    }
}
