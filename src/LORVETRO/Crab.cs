/*
 * Configures an Enemy subtype with a doubled shadow scale, its own AI policy, and its own handlers
 * for four 钳蟹 attack states and 闪避. An incoming hit becomes a dodge whenever the 闪避 cooldown check
 * returns false. Its death clears a flag in the scene's open data.
 */
using Stars;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 钳兼
    /// </summary>
    public class Crab : Enemy
    {
        protected override void SetParam()
        {
            base.SetParam();
            this.shadowScale = 2f;
            this.headPos = new Vector3(0, 0.4f, 0);
            this.centerOffest = Vector2.zero;
        }

        protected override void InitAI()
        {
            this.aiPolicy = new CrabAIPolicy(this);

        }
        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.钳蟹1:
                    return new CrabStateAttack(this, state);
                case ERoleState.钳蟹2:
                    return new CrabStateDashAttack(this, state);
                case ERoleState.钳蟹3:
                    return new CrabStateFeiQuan(this, state);
                case ERoleState.钳蟹4:
                    return new CrabStateDashPlier(this, state);
                case ERoleState.闪避:
                    return new CrabStateDodge(this, state);
            }
            return base.CreateSequentState(state);
        }

        #region Interface
        public override void BeATK(BeAttackParam beAttackParam)
        {
            // When CheckAttackCD for 闪避 returns false, base.BeATK is skipped entirely and the crab
            // enters 闪避, so nothing from the hit is applied on that path.
            if (!this.CheckAttackCD(ERoleState.闪避))
            {
                this.SetSequentState(ERoleState.闪避);
            }
            else
                base.BeATK(beAttackParam);
        }

        public override void Die(int attackerId = 0)
        {
            // The early return keeps base.Die and the OpenData write from running again for a crab
            // already marked dead.
            if (this.isDead) return;

            base.Die(attackerId);

            this.sceneProxy.OpenData.openFightingBeach = false;
        }
        #endregion
    }
}
