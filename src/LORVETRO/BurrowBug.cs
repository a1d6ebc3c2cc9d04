/*
 * Configures an Enemy subtype that hides its shadow, installs its own AI policy and supplies its
 * own handlers for 被攻击, 技能1 and 蚁出, leaving every other state to the base class. Its state-change
 * filter narrows what may follow those states. Its hard-straight handler enters 被攻击 only while the
 * Ke attribute is positive and time is not stopped. Its PhysicMove override is empty, so knockback
 * requested through it never moves this enemy.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 掘痕蚁
    /// </summary>
    public class BurrowBug : Enemy
    {
        #region 初始化..

        /// <summary>
        /// Calls base first, so the shadow, head and centre values set here replace whatever
        /// base.SetParam assigned.
        /// </summary>
        protected override void SetParam()
        {
            base.SetParam();
            showShadow = false;
            this.headPos = new Vector3(0f, 1f, 0f);
            this.centerOffest = new Vector2(0f, 0.3f);
        }

        protected override void InitAI()
        {
            this.aiPolicy = new BurrowBugAIPolicy(this);
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.被攻击:
                    return new BurrowBugStateBeAttack(this, state);
                case ERoleState.技能1:
                    return new BurrowBugStateSkill1(this, state);
                case ERoleState.蚁出:
                    return new BurrowBugStateOutGround(this, state);
            }
            return base.CreateSequentState(state);
        }
        #endregion

        #region Interface

        /// <summary>
        /// 禁状态切换 
        /// </summary>
        /// <param name="newState"></param>
        /// <returns></returns>
        public override bool ForbiddenStateChange(ERoleState newState)
        {
            // While in 被攻击, the answer is decided here without asking base: only 蚁出 gets false,
            // and every other new state gets true.
            if (this.sequentState == ERoleState.被攻击)
            {
                if (newState == ERoleState.蚁出)
                {
                    return false;
                }
                return true;
            }
            else if (this.sequentState == ERoleState.技能1)
            {
                // While in 技能1, the states 闲置, 眩晕, 死亡 and 冰冻 get false and anything else gets
                // true; every other current state falls through to base.
                switch (newState)
                {
                    case ERoleState.闲置:
                    case ERoleState.眩晕:
                    case ERoleState.死亡:
                    case ERoleState.冰冻:
                        return false;
                    default:
                        return true;
                }
            }
            return base.ForbiddenStateChange(newState);
        }

        protected override bool HandleHardStraight(BeAttackParam beAttackParam)
        {
            // When stopTimeFlag is set, nothing happens here; on either path the method reports
            // false.
            if (FTConfig.stopTimeFlag == false)
            {
                // With Ke above zero, checkDead is set on the parameter and the hit becomes the
                // 被攻击 state; at zero or below, only a death check against the attacker runs.
                if (this.info.attr.Ke > 0)
                {
                    beAttackParam.checkDead = true;
                    this.SetSequentState(ERoleState.被攻击, beAttackParam);
                }
                else
                    this.CheckDie(beAttackParam.attacker);
            }
            return false;
        }

        public override void PhysicMove(Vector3 directionMove, float moveDistance, bool roleBlock = true, PhysicMoveType physicMoveType = PhysicMoveType.击打后退)
        {
        }

        #endregion
    }
}
