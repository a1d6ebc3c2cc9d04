/*
 * Pigeon wildlife with its own AI policy. The move state becomes flying, and the hit state becomes
 * the small idle motion, so a hit plays that motion instead of a hit reaction. All other states
 * fall through to the base class.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 鸽子：在 targetPosList 的点之间飞来飞去（PigeonAIWander），落地后做小动作（受击 = 小动作）
    /// </summary>
    public class Pigeon : Wildlife
    {
        public List<SVector2> targetPosList { get; set; }

        protected override void InitAI()
        {
            aiPolicy = new PigeonAIPolicy(this);
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.移动:
                {
                    return new PigeonStateFly(this, state);
                }
                case ERoleState.受击:
                {
                    return new PigeonStateLittleMotion(this, state);
                }
            }
            return base.CreateSequentState(state);
        }
    }
}
