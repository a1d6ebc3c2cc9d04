/*
 * Flying Wildlife driven by CrowAIPolicy. The shared 移动 state is built as CrowStateFly and the
 * policy's StateLittleMotion as CrowStateLittleMotion, while every other state comes from the
 * Wildlife factory. Unlike the ground animals, it overrides no trigger handler.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class Crow : Wildlife
    {
        public List<SVector2> targetPosList { get; set; }

        protected override void InitAI()
        {
            aiPolicy = new CrowAIPolicy(this);
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.移动:
                {
                    return new CrowStateFly(this, state);
                }
                case CrowAIPolicy.StateLittleMotion:
                {
                    return new CrowStateLittleMotion(this, state);
                }
            }
            return base.CreateSequentState(state);
        }
    }
}
