/*
 * Pool-dwelling enemy with its own AI, no shadow, and no initial state set on wake. Its state
 * factory adds invisible, out-of-pool and into-pool states, and those states change how it reacts.
 * While invisible it counts as free, and during either pool transition hits never put it into hard
 * straight.
 */
using UnityEngine;

namespace LORVETRO
{
    public class GangsterPool : Enemy
    {
        protected override void SetParam()
        {
            base.SetParam();
            hasShadow = false;
            headPos = new Vector3(0, 1.6f, 0);
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            setInitState = false;
            choosePosY = 0.3f;
        }

        protected override void InitAI()
        {
            aiPolicy = new GangsterPoolAIPolicy(this);
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.技能1:
                    return new GangsterArrowStateSkill1(this, state);

                case GangsterPoolConstant.隐身状态:
                    return new GangsterPoolStateInvisible(this, state);

                case GangsterPoolConstant.怪物出池状态:
                    return new GangsterPoolStateOutPool(this, state);

                case GangsterPoolConstant.怪物入池状态:
                    return new GangsterPoolStateIntoPool(this, state);
            }

            return base.CreateSequentState(state);
        }

        public override bool IsFree()
        {
            // Counts as free while in 隐身状态, even when the base check says otherwise.
            return base.IsFree() || sequentState == GangsterPoolConstant.隐身状态;
        }

        /// <summary>
        /// Empty override, so moves requested through PhysicMove, including knockback, do nothing
        /// for this enemy.
        /// </summary>
        public override void PhysicMove(Vector3 directionMove, float moveDistance, bool roleBlock = true, PhysicMoveType physicMoveType = PhysicMoveType.击打后退)
        {
        }

        protected override bool HandleHardStraight(BeAttackParam beAttackParam)
        {
            if (sequentState == GangsterPoolConstant.怪物入池状态 || sequentState == GangsterPoolConstant.怪物出池状态)
            {
                Log($"{sequentState}状态不进硬直", LogType.Log);

                // Outside time stop the death check runs right away. During time stop it is
                // skipped here.
                if (!FTConfig.stopTimeFlag)
                {
                    CheckDie(beAttackParam.attacker);
                }

                return false;
            }

            return base.HandleHardStraight(beAttackParam);
        }
    }
}
