/*
 * Flying Wildlife driven by HummingbirdAIPolicy, with the 移动 state built as HummingbirdStateFly
 * and every other state taken from the Wildlife factory. It defines no trigger reaction of its
 * own.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LORVETRO
{
    public class Hummingbird : Wildlife
    {
        public List<SVector2> targetPosList { get; set; }

        protected override void InitAI()
        {
            aiPolicy = new HummingbirdAIPolicy(this);
        }

        protected override StateSequent CreateSequentState(ERoleState state)
        {
            switch (state)
            {
                case ERoleState.移动:
                {
                    return new HummingbirdStateFly(this, state);
                }
            }
            return base.CreateSequentState(state);
        }
    }
}
