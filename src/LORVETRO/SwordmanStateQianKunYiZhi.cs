/*
 * 乾坤一指 state for the sword-man, built on the enemy shooting state. It tints the indicator and
 * shows a red exclamation mark on start. On the hit event it starts a shot at angle 0.
 * PropShooting places a cached wine pot at the assistant point and initialises it with the
 * target's centre and the skill's harm time. NextState always moves to 影士自旋条尾, and the wind-up and
 * the shot use separate motions.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 乾坤一指状态
    /// </summary>
    public class SwordmanStateQianKunYiZhi : EnemyStateShooting
    {
        public SwordmanStateQianKunYiZhi(RoleCharacter character, ERoleState roleState) : base(character, roleState)
        {
            // RGB channels are given as 0 to 255 values divided by 255.
            indicatorColor = new Color(94f / 255f, 44f / 255f, 38f / 255f, 1f);
        }

        protected override string GetCustomStateName()
        {
            return ((RoleStateSwordMan)currentState).ToString();
        }

        public override void OnStart()
        {
            base.OnStart();
            roleCharacter.ShowExpress(ECharacterExpress.感叹号红);
        }

        public override bool HandleHit()
        {
            Shooting(0f);
            return false;
        }

        protected override void PropShooting(float shootingAngle)
        {
            // The shooting angle passed in is not used; the pot is set up from the target position
            // alone.
            GameObject ballGo = GoCacheService.Instance.WinePot;
            Vector3 targetPos = roleCharacter.ATKTarget.GetCenterPos();

            ballGo.transform.position = roleCharacter.roleAnima2D.GetAssistantPosition();
            ballGo.SetActive(true);
            EnemyWinePot mWinePot = ballGo.transform.GetOrAddComponent<EnemyWinePot>();
            // The harm time is read from the character's current sequent state rather than from
            // this instance's attackData.
            StateCombat cStateCombat = (StateCombat)roleCharacter.sequentStateHandler;
            mWinePot.Init(targetPos, ((EnemySkill)cStateCombat.attackData).harmTime);
        }

        public override void NextState()
        {
            // Overrides the base follow-up, so this attack always chains into 影士自旋条尾.
            roleCharacter.SetSequentState(ERoleState.影士自旋条尾);
        }

        // 动作控制
        public override void OnMotion()
        {
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能3_3;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能3_3;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }

        /// <summary>
        /// 射击动作
        /// </summary>
        protected override void ShootingMotion()
        {
            // Shot motion, distinct from the 技能3_3 wind-up played in OnMotion.
            EMotion motion = EMotion.None;
            switch (roleCharacter.currentDirection)
            {
                case EDirection.上左:
                case EDirection.上右:
                    motion = EMotion.斜上技能2_2;
                    break;
                case EDirection.下左:
                case EDirection.下右:
                    motion = EMotion.斜下技能2_2;
                    break;
            }
            if (motion != EMotion.None)
            {
                roleCharacter.PlayMotion(motion);
            }
        }
    }
}
