/*
 * Flying Wildlife driven by OwlAIPolicy, with 移动 built as OwlStateFly and every other state taken
 * from the base factory. It adds no trigger handling and keeps an assignable list of SVector2
 * positions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO {
    public class Owl :Wildlife
    {
        public List<SVector2> targetPosList { get; set; }

        protected override void InitAI()
        {
            aiPolicy = new OwlAIPolicy(this);
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.移动:
                {
                    return new OwlStateFly(this, state);
                }
            }
            return base.CreateSequentState(state);
        }
    }
}
