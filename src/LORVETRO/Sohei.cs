/*
 * Configures a Boss with its own handlers for three 沙法和 attack states and records the 击败宗海
 * achievement when it dies.
 */
using UnityEngine;
using Stars;

namespace LORVETRO
{
    /// <summary>
    /// 宗海
    /// </summary>
    public class Sohei : Boss
    {
        #region 初始化..

        protected override void SetParam()
        {
            base.SetParam();
            this.headPos = new Vector3(0f, 1.6f, 0);
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.沙法和1:
                    return new SoheiStateCleave(this, state);
                case ERoleState.沙法和2:
                    return new SoheiStateCircleCut(this, state);
                case ERoleState.沙法和3:
                    return new SoheiStateAttract(this, state);
            }
            return base.CreateSequentState(state);
        }
        #endregion

        #region Interface

        public override void Die(int attackerId = 0)
        {
            // The early return and the isDead re-check after base.Die ensure the achievement
            // updates only on the call that actually kills the boss.
            if (isDead) return;

            base.Die(attackerId);

            if (isDead)
            {
                SaveService.UpdateAchievement(EAchievement.击败宗海);
            }
        }

        #endregion
    }
}
