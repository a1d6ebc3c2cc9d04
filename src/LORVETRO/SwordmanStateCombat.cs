/*
 * Base combat state for the sword-man enemy. It keeps the character cast to SwordMan and reports
 * state names through RoleStateSwordMan. After the base harm handling it adds the 裂伤 buff to each
 * player hit. It also provides ShootArrow, which fans five flying swords around the direction to
 * the target.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 影剑士基础状态
    /// </summary>
    public class SwordmanStateCombat : EnemyStateCombat
    {
        protected SwordMan swordMan;

        public SwordmanStateCombat(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            swordMan = (SwordMan)character;
        }

        // 获取自定义状态名称
        protected override string GetCustomStateName()
        {
            return ((RoleStateSwordMan) currentState).ToString();
        }

        protected override void HandleHarm(List<Character> hitTargetList)
        {
            base.HandleHarm(hitTargetList);
            foreach (Character hitTarget in hitTargetList)
            {
                if (FTHelper.IsPlayer(hitTarget.CharacterId))
                {
                    ((Player)hitTarget).AddBuff(EBuff.裂伤, swordMan, 1);
                }
            }
        }

        /// <summary>
        /// 发射飞剑
        /// </summary>
        public void ShootArrow(float offsetAngle)
        {
            Vector3 shootingPos = roleCharacter.roleAnima2D.GetAssistantPosition();
            float attackBaseAngle = roleCharacter.GetTargetAngle() + offsetAngle;
            // The skill is read from the state the character is currently running, cast to
            // StateCombat, rather than from this instance's attackData.
            EnemySkill skill = (EnemySkill)((StateCombat)roleCharacter.sequentStateHandler).attackData;
            // One attack parameter is shared by all five arrows.
            BeAttackParam attackParam = new BeAttackParam(roleCharacter, skill.harm, skill.beAttackedMove);
            int count = 5;
            // For five arrows startindex is 2, so the offsets are -20, -10, 0, 10 and 20 degrees
            // from the base angle.
            float startindex = (count - 1) / 2f;
            for (int i = 0; i < count; i++)
            {
                GameObject go = GoCacheService.Instance.SwordManArrow;
                go.SetActive(true);
                float angle = attackBaseAngle + 10 * (i - startindex);
                go.transform.position = shootingPos;
                go.transform.GetComponent<SwordManArrow>().Shooting(angle, skill, attackParam);
            }
        }
    }
}
