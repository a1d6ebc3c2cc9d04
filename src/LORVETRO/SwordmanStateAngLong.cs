/*
 * Dash-attack state for the sword-man, with dash speed 30. When combat is enabled it dashes to the
 * front of the target and shows the 昂龙冲刺 child effect. When the dash attack motion starts, that
 * effect is hidden again before the direction-based attack motion plays. Hits run the base harm
 * handling and then add the 裂伤 buff with value 1 to each player hit. State names are reported
 * through the RoleStateSwordMan enum.
 */
using Stars;
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 蓄气吸气使用状态
    /// </summary>
    public class SwordmanStateAngLong : StateDashAttack
    {
        /// <summary>
        /// Set in EnableCombat and read in DashAttackMotion. It stays null until combat has been
        /// enabled once, which is why DashAttackMotion tests it.
        /// </summary>
        private GameObject chongCiGo;

        public SwordmanStateAngLong(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            dashSpeed = 30f;
        }

        protected override string GetCustomStateName()
        {
            return ((RoleStateSwordMan)currentState).ToString();
        }

        public override void OnStart()
        {
            base.OnStart();
            AudioSystem.Get().PlayClipByVolumePercent(594u, 1.0f);
        }


        /// <summary>
        /// 使能战斗
        /// </summary>
        /// <param name="flag"></param>
        public override void EnableCombat(bool flag)
        {
            // Enabling with false does nothing here; the effect is hidden only in
            // DashAttackMotion.
            if (flag)
            {
                DashToTargetFront();
                // The child is found by name on every enable, and .gameObject is read at once, so
                // the 昂龙冲刺 node must exist under the animation root.
                chongCiGo = roleCharacter.roleAnima2D.gameObject.FindChildNode("昂龙冲刺").gameObject;
                chongCiGo.SetActive(true);
            }
        }

        /// <summary>
        /// 伤害处理
        /// </summary>
        /// <param name="hitTargetList"></param>
        protected override void HandleHarm(List<Character> hitTargetList)
        {
            base.HandleHarm(hitTargetList);
            foreach (Character hitTarget in hitTargetList)
            {
                if (FTHelper.IsPlayer(hitTarget.CharacterId))
                {
                    ((Player)hitTarget).AddBuff(EBuff.裂伤, roleCharacter, 1);
                }
            }
        }

        protected override void DashAttackMotion()
        {
            // Unity's bool test on a GameObject is false for null or destroyed objects, so this
            // also covers a dash attack motion that runs before any enable.
            if (chongCiGo)
            {
                chongCiGo.SetActive(false);
            }
            // 动作控制
            EMotion motion = EMotion.None;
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

        // 动作控制
        public override void OnMotion()
        {
            // The wind-up uses the skill-4 motion, while the dash attack itself uses skill 1 in
            // DashAttackMotion.
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能4;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能4;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}
