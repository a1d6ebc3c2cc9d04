/*
 * Crab wildlife that installs its own AI policy and swaps only the move state for the crab's
 * moving state. Every other state comes from the base class. The point list and the no-move flag
 * are public, for other code to set and read.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    /// <summary>
    /// 沙滩螃蟹：在 targetPosList 的点之间横走（PatchCrabAIWander）；fobiddenMove 时原地不动
    /// </summary>
    public class PatchCrab : Wildlife
    {
        public List<SVector2> targetPosList { get; set; }
        public bool fobiddenMove;

        protected override void InitAI()
        {
            aiPolicy = new PatchCrabAIPolicy(this);
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.移动:
                {
                    return new PatchCrabStateMoving(this, state);
                }
            }
            return base.CreateSequentState(state);
        }
    }
}
